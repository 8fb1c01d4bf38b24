/*
 * Builds the parents page when it wakes: it picks which layers to show from what the connector
 * supports, stacks and centers them inside the content bounds, and wires every child button and
 * toggle. Each child ICsOpenable raises Open when touched, and OpenOpenable lets it act only while
 * the info pop-up is not covering the screen. A toggle's action flips it, which raises
 * OnButtonToggled back here. The matching handler then writes the new value to the connector and,
 * for the promotion, in-app purchase and custom toggles, logs a tracking event. Layers are
 * prepared in Awake so that Start can measure their bottom when centering.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorleMex.ParentsPage {
    public class CsParentsPage : MonoBehaviour {
        /// <summary>
        /// Fetched in Awake and may be null; in that case only the Default layer is shown and no
        /// toggle is wired, so the toggle handlers below never run.
        /// </summary>
        private ICsConnector connector;

        [SerializeField] private CsParentsPageLayersContainer layerContainer;
        [SerializeField] private CsInfoPopUpScreen infoPopUpScreen;
        [SerializeField] private BoxCollider pageContentBounds;

        private void Awake() {
            connector = CsMainScreenOverlay.GetConnector();
            PrepareLayers();
            PrepareOpenables();
            PrepareToggles();
        }

        private void Start() {
            AlignLayerContainer();
        }

        /// <summary>
        /// Order matters: the container is first placed with its top at the bounds' top, so the gap
        /// measured next is the space left below the stacked layers.
        /// </summary>
        private void AlignLayerContainer() {
            MoveLayerContainerToTop();
            AlignLayerContainerToCenter();
        }

        private void MoveLayerContainerToTop() {
            Vector3 position = layerContainer.transform.position;
            float maxYPosition = pageContentBounds.bounds.max.y;
            position = CsVectorHelper.ModifyY(position, maxYPosition);
            layerContainer.transform.position = position;
        }

        /// <summary>
        /// Moves the container down by half the space between the lowest layer and the bounds'
        /// bottom, leaving equal space above and below. Example: bounds from -5 to 5, a container
        /// top at 5 and layers 6 high give a bottom at -1, a gap of 4 and a move of 2, so the
        /// layers span 3 to -3. If the layers are taller than the bounds, the gap is negative and
        /// the container moves up by half the overflow.
        /// </summary>
        private void AlignLayerContainerToCenter() {
            Vector3 position = layerContainer.transform.position;
            float minYPosition = pageContentBounds.bounds.min.y;
            float bottomPosition = layerContainer.GetBottomPosition();
            float totalHeight = bottomPosition - minYPosition;
            float moveUpDistance = totalHeight/2;
            position = CsVectorHelper.ModifyY(position, position.y - moveUpDistance);
            layerContainer.transform.position = position;
        }

        private void PrepareLayers() {
            List<CsParentsPageLayerType> layerTypes = GetAvailableLayerTypes();
            layerContainer.PrepareLayers(layerTypes);
        }

        /// <summary>
        /// Default is always included; the other types are added only when the connector reports
        /// the feature. This list only filters layers, and their order on screen follows the
        /// container's serialized list.
        /// </summary>
        private List<CsParentsPageLayerType> GetAvailableLayerTypes() {
            List<CsParentsPageLayerType> layerTypes = new List<CsParentsPageLayerType>();
            layerTypes.Add(CsParentsPageLayerType.Default);
            if (connector != null) {
                if (connector.HasSoundSettings()) {
                    layerTypes.Add(CsParentsPageLayerType.SoundSettings);
                }
                if (connector.HasInAppPurchase()) {
                    layerTypes.Add(CsParentsPageLayerType.InAppPurchase);
                }
                if (connector.HasCustomToggle()) {
                    layerTypes.Add(CsParentsPageLayerType.CustomToggle);
                }
            }
            return layerTypes;
        }

        private void PrepareOpenables() {
            // Every element was found by the ICsOpenable type, so copying them into an ICsOpenable
            // array casts without failure. Toggles implement ICsOpenable too, so they are wired
            // here as well as in PrepareToggles.
            ICsOpenable[] openables = ConvertToArray<ICsOpenable>(GetComponentsInChildren(typeof(ICsOpenable)));
            foreach (ICsOpenable openable in openables) {
                openable.Open += OpenOpenable;
            }
        }

        private T[] ConvertToArray<T>(System.Collections.IList list) {
            T[] returnValue = new T[list.Count];
            list.CopyTo(returnValue, 0);
            return returnValue;
        }

        private void PrepareToggles() {
            if (connector != null) {
                PrepareToggle<CsParentsPagePromotionToggle>(OnPromotionToggle, connector.GetShowPromotion());
                PrepareToggle<CsParentsPageMusicToggle>(OnMusicToggle, connector.GetMusicEnabled());
                PrepareToggle<CsParentsPageSoundToggle>(OnSoundToggle, connector.GetSoundEnabled());
                PrepareToggle<CsParentsPageInAppPurchaseToggle>(OnInAppPurchaseToggle, connector.GetInAppPurchaseEnabled());
                PrepareToggle<CsParentsPageCustomToggle>(OnCustomToggle, connector.GetCustomToggleEnabled());
            } else {
                CsLogger.Log("CrossPromotion -> Unable to preapre page. Connector is null.");
            }
        }

        /// <summary>
        /// Only the first child toggle of type T is wired, and a missing toggle is silently
        /// skipped. When the toggle's Start has not run yet, as from this Awake, Toggle only stores
        /// the value, so no handler fires and nothing is logged for the initial state.
        /// </summary>
        private void PrepareToggle<T>(CsParentsPageOptionToggleButton.CsOptionToggleButtonHandler handler, bool toggleIsOn) where T : CsParentsPageOptionToggleButton {
            T toggle = GetComponentInChildren<T>();
            if (toggle != null) {
                toggle.OnButtonToggled += handler;
                toggle.Toggle(toggleIsOn);
            }
        }

        private bool AssertEmptyScreen() {
            bool isEmpty = !infoPopUpScreen.IsScreenCovering();
            return isEmpty;
        }

        private void LogPromotionToggleEvent(CsParentsPageOptionToggleButton promotionToggle) {
            LogToggleEvent(CsTrackingEvents.ParentsPromoToggle, promotionToggle.IsOn());
        }

        private void LogInAppPurchaseToggleEvent(CsParentsPageOptionToggleButton inAppPurchaseToggle) {
            LogToggleEvent(CsTrackingEvents.ParentsInAppPurchaseToggle, inAppPurchaseToggle.IsOn());
        }

        private void LogCustomToggleEvent(CsParentsPageOptionToggleButton customToggle) {
            LogToggleEvent(CsTrackingEvents.ParentsCustomToggle, customToggle.IsOn());
        }

        /// <summary>
        /// The state is sent as bool.ToString, which gives "True" or "False".
        /// </summary>
        private void LogToggleEvent(CsTrackingEvents toggleEvent, bool isOn) {
            Dictionary<Enum, string> trackingParams = new Dictionary<Enum, string>();
            trackingParams.Add(CsTrackingParams.On, isOn.ToString());
            CsTracking.LogEvent(toggleEvent, trackingParams);
        }

        private void OpenOpenable(ICsOpenable openable) {
            if (AssertEmptyScreen()) {
                openable.OnOpen();
            }
        }

        private void OnPromotionToggle(CsParentsPageOptionToggleButton promotionToggle) {
            connector.SetShowPromotion(promotionToggle.IsOn());
            LogPromotionToggleEvent(promotionToggle);
        }

        private void OnInAppPurchaseToggle(CsParentsPageOptionToggleButton inAppPurchaseToggle) {
            connector.SetInAppPurchaseEnabled(inAppPurchaseToggle.IsOn());
            LogInAppPurchaseToggleEvent(inAppPurchaseToggle);
        }

        private void OnCustomToggle(CsParentsPageOptionToggleButton customToggle) {
            connector.SetCustomToggleEnabled(customToggle.IsOn());
            LogCustomToggleEvent(customToggle);
        }

        /// <summary>
        /// Music and sound changes are stored through the connector but not tracked.
        /// </summary>
        private void OnMusicToggle(CsParentsPageOptionToggleButton musicToggle) {
            connector.SetMusicEnabled(musicToggle.IsOn());
        }

        private void OnSoundToggle(CsParentsPageOptionToggleButton soundToggle) {
            connector.SetSoundEnabled(soundToggle.IsOn());
        }
    }
}
