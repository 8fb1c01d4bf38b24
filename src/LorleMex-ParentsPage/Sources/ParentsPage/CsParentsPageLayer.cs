/*
 * One stackable section of the parents page, tagged with a layer type. Its height is the Y size of
 * its required BoxCollider, and a hidden layer is deactivated.
 */
using UnityEngine;

namespace LorleMex.ParentsPage {
    [RequireComponent(typeof(BoxCollider))]
    public class CsParentsPageLayer : MonoBehaviour {

        [SerializeField] private CsParentsPageLayerType layerType;

        public CsParentsPageLayerType GetLayerType() {
            return layerType;
        }

        public float GetLayerHeight() {
            float layerHeight = GetComponent<BoxCollider>().size.y;
            return layerHeight;
        }

        public void DisableLayer() {
            gameObject.SetActive(false);
        }
    }
}
