/*
 * Reads player input every physics step and passes throttle and steering to the static fields on
 * CarMain. It lights the brake-light materials while throttle is negative. While the "Jump" button
 * is held, it puts drift grip and drift-slope values on CarControl, and puts back the values
 * cached in Start when the button is released. Start must run before FixedUpdate, because it looks
 * up both components and records the baseline values that FixedUpdate restores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;
using UnityEngine.UI;

namespace UnitySampleAssets.Vehicles.Car
{
    [RequireComponent(typeof (CarController))]
    public class VehicleController : MonoBehaviour
    {
        /// <summary>
        /// Whether the brake lights are lit, so setBrakeLights only changes the materials when the
        /// state flips.
        /// </summary>
        private bool breakTurnedOn;

        /// <summary>
        /// The next three values are applied to CarControl only while the drift button is held.
        /// </summary>
        public float frontSideWaysGripVal = 0.8f;
        public float rearSidewaysGripVal = 0.6f;
        public float driftSlopeVal = 0.5f;

        private Button gasButton;
        private Button brakeButton;
        private DriftCalculation driftCalculation;
        private List<Material> rearLightList;
        private Transform vehicleBody;
        private CarControl carControl;
        /// <summary>
        /// Baseline values copied from CarControl in Start, written back every step the drift
        /// button is not held.
        /// </summary>
        private float frontSidewaysGrip;
        private float rearSidewaysGrip;
        private float driftSlope;
        // Use this for initialization
        private void Start()
        {
            initializeRearLight();
            carControl = transform.GetComponent<CarControl>();

            // These are read before FixedUpdate ever overwrites them; read later, they could
            // already be the drift values.
            frontSidewaysGrip = carControl.frontSidewaysGrip;
            rearSidewaysGrip = carControl.rearSidewaysGrip;
            driftSlope = carControl.ForwardWheelFriction.driftSlope;

            driftCalculation = transform.GetComponent<DriftCalculation>();
        }

        void initializeRearLight()
        {
            rearLightList = new List<Material>();
		
            // Only direct children of "Body" are scanned. Renderer.materials returns per-renderer
            // instances, whose names end in " (Instance)", which is the name matched below.
            vehicleBody = transform.FindChild("Body");
            for(int i=0; i<vehicleBody.childCount; i++)
            {
                foreach(Material mat in vehicleBody.GetChild(i).GetComponent<Renderer>().materials)	
                {
                    if(mat.name == "BrakeLights (Instance)")
                    {
                        rearLightList.Add(mat);
                    }
                }
            }
		
            foreach(Material mat in rearLightList)
            {
                // Lights start off, matching breakTurnedOn = false.
                mat.SetFloat("_Intensity", 0F);
            }
		
            breakTurnedOn = false;
        }

        void turnOnBrakes(bool isBraked)
        {
            // With no brake-light materials found, this returns early and breakTurnedOn stays
            // false.
            if(rearLightList == null || rearLightList.Count < 1)
                return;
		
            if(isBraked)
            {
                foreach(Material mat in rearLightList)
                {
                    mat.SetFloat("_Intensity", 1F);
                }
                breakTurnedOn = true;
            }
            else
            {
                foreach(Material mat in rearLightList)
                {
                    mat.SetFloat("_Intensity", 0F);
                }
                breakTurnedOn = false;
            }
        }

        void FixedUpdate()
        {
            // pass the input to the car!
            float h = CrossPlatformInputManager.GetAxis("Horizontal");
            // Vertical input is held to the range [-1, 1]. A negative value means braking or
            // reversing and drives the brake lights.
            float v = Mathf.Clamp(CrossPlatformInputManager.GetAxis("Vertical"), -1f, 1f);
            bool driftButton = CrossPlatformInputManager.GetButton("Jump");

            CarMain.userForwardValue = v;
            CarMain.userSteerValue = h;


            setBrakeLights(v, h);

            //Drift calculation part------------
            if (driftButton)
            {
                // While DriftCalculation reports the drift unfinished, only a light handbrake
                // (0.1) is applied. Otherwise the full handbrake (1) is applied.
                if (!driftCalculation.IsDriftFinished)
                {
                    CarMain.userHandbrakeValue = 0.1f;
                }
                else
                {
                    CarMain.userHandbrakeValue = 1f;
                }

                carControl.frontSidewaysGrip = frontSideWaysGripVal;
                carControl.rearSidewaysGrip = rearSidewaysGripVal;

                carControl.ForwardWheelFriction.driftSlope = driftSlopeVal;
            }
            else
            {
                CarMain.userHandbrakeValue = 0f;

                carControl.frontSidewaysGrip = frontSidewaysGrip;
                carControl.rearSidewaysGrip = rearSidewaysGrip;

                carControl.ForwardWheelFriction.driftSlope = driftSlope;
            }
        }

        void setBrakeLights(float v, float h)
        {
            // For example, v = -0.4 with the lights off turns them on. A later v = 0 turns them
            // off. Repeated frames with the same sign do nothing.
            if (v >= 0f && breakTurnedOn)
            {
                turnOnBrakes(false);
            }
            else if (v < 0f && !breakTurnedOn)
            {
                turnOnBrakes(true);
            }
        }
    }
}
