/*
 * Holds serialized references to a set of text assets and a GameObject; it has no behaviour of its
 * own.
 */
using UnityEngine;

public class OBBDownloaderResources : MonoBehaviour
{
	[SerializeField]
	private TextAsset[] resources;
	[SerializeField]
	private GameObject versionFileDependency;
}
