/*
 * Keeps the layers whose types are allowed, deactivates the rest, and stacks the kept ones
 * downward from the container's origin in their serialized order. GetBottomPosition then reports
 * the world Y of the lowest kept layer's bottom edge, which the parents page uses to center the
 * stack.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorleMex.ParentsPage {
    public class CsParentsPageLayersContainer : MonoBehaviour {

        [SerializeField] private List<CsParentsPageLayer> layers;
        /// <summary>
        /// Null until PrepareLayers runs; GetBottomPosition falls back to the container's own Y
        /// while this list is null or empty.
        /// </summary>
        private List<CsParentsPageLayer> availableLayers;

        public void PrepareLayers(List<CsParentsPageLayerType> availableLayerTypes) {
            availableLayers = PrepareAvailableLayers(availableLayerTypes);
            ArrangeLayerPositions(availableLayers);
        }

        private List<CsParentsPageLayer> PrepareAvailableLayers(List<CsParentsPageLayerType> availableLayerTypes) {
            List<CsParentsPageLayer> availableLayers = new List<CsParentsPageLayer>();
            foreach (CsParentsPageLayer layer in layers) {
                if (availableLayerTypes.Contains(layer.GetLayerType())) {
                    availableLayers.Add(layer);
                } else {
                    layer.DisableLayer();
                }
            }
            return availableLayers;
        }

        /// <summary>
        /// Each layer's top sits at the previous layer's local Y minus the previous layer's height,
        /// keeping the previous layer's X and Z. Example: heights 2 and 3 give local Y values 0, -2
        /// and -5 for three layers.
        /// </summary>
        private void ArrangeLayerPositions(List<CsParentsPageLayer> layers) {
            CsParentsPageLayer previousLayer = null;
            foreach (CsParentsPageLayer layer in layers) {
                Vector3 layerOffset = Vector3.zero;
                if (previousLayer != null) {
                    Vector3 previousLayerPosition = previousLayer.transform.localPosition;
                    float previousLayerHeight = previousLayer.GetLayerHeight();
                    layerOffset = CsVectorHelper.ModifyY(previousLayerPosition, previousLayerPosition.y - previousLayerHeight);
                }
                layer.transform.localPosition = layerOffset;
                previousLayer = layer;
            }
        }

        public float GetBottomPosition() {
            float position = transform.position.y;
            if (availableLayers != null) {
                int numberOfAvailableLayers = availableLayers.Count;
                if (numberOfAvailableLayers > 0) {
                    CsParentsPageLayer lastAvailableLayer = availableLayers[numberOfAvailableLayers - 1];
                    float lastLayerHeight = lastAvailableLayer.GetLayerHeight();
                    position = lastAvailableLayer.transform.position.y - lastLayerHeight;
                }
            }
            return position;
        }
    }
}
