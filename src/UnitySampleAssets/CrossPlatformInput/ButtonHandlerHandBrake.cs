using UnityEngine;
using UnityEngine.EventSystems;

namespace UnitySampleAssets.CrossPlatformInput
{
    /// <summary>
    /// The control scheme's hand brake button. While pressed it holds the virtual "Jump" button
    /// that VehicleController reads as the drift button. It is shown and works only while the
    /// saved hand brake setting is on.
    /// </summary>
    public class ButtonHandlerHandBrake : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private bool brakeSettings;
        private bool isPressed;

        public bool BrakeSettings
        {
            get { return brakeSettings; }
            set
            {
                brakeSettings = value;
                if (!brakeSettings)
                {
                    Release();
                }
                gameObject.SetActive(brakeSettings);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!brakeSettings)
            {
                return;
            }
            isPressed = true;
            CrossPlatformInputManager.SetButtonDown("Jump");
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Release();
        }

        // A hidden or destroyed button must not leave "Jump" held.
        private void OnDisable()
        {
            Release();
        }

        private void Release()
        {
            if (isPressed)
            {
                isPressed = false;
                CrossPlatformInputManager.SetButtonUp("Jump");
            }
        }
    }
}
