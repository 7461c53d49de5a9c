/*
 * Holds a vehicle's stats and customization option lists, and applies a chosen option for a slot
 * to the model's materials, decals and wheel meshes. Awake collects the option lists from child
 * objects, along with the body-color materials and the four wheel transforms. Start seeds the
 * saved selections with the initial indexes the first time and then applies each slot's saved
 * option. LoadPreviousCustomizationItem is the single entry point the customization screen uses
 * both for previews and for reverting; a negative index means reload the saved option. Slots 0 to
 * 5 are body color, hood decal, door decal, wheel, rim color and caliper color.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class VehicleFeature : MonoBehaviour {

    // Vehicle Features
    [Header("Vehicle Features")]
    [Range(0, 100)]
    public int speedValue;
    [Range(0, 100)]
    public int accelerationValue;
    [Range(0, 100)]
    public int driftValue;
    public int vehiclePrice;

    // Vehicle Customization Features
    private List<VehicleColor> vehicleColorList;
    private List<GameObject> vehicleWheelOptionList;
    private List<VehicleDecal> vehicleHoodDecalList;
    private List<VehicleDecal> vehicleDoorDecalList;
    private List<VehicleColor> rimColorList;
    private List<VehicleColor> caliperColorList;

    // Vehicle Customization Variables
    private List<Material> vehicleBodyMaterialList;
    private Transform vehicleBody;
    private DecalManager decalManager;
    /// <summary>
    /// Wheel mesh transforms in the order FL, FR, RL, RR; the parent of each one is the caliper
    /// object used for caliper color.
    /// </summary>
    private List<Transform> vehicleCurWheelList = new List<Transform>();

    // Customization Indexes
    [Header("Initial Indexes")]
    public int[] initialCustomizationItemIndexes = new int[6];
    /// <summary>
    /// Saved index per slot as last loaded through a negative index; previews do not change it.
    /// </summary>
    private int[] customizationItemIndexes = new int[6];

    private void Awake()
    {
        vehicleColorList = transform.Find("CustomizationFeatures/ColorList").GetComponent<ColorList>().colorList;
        vehicleWheelOptionList = transform.Find("CustomizationFeatures/WheelList").GetComponent<VehicleRimList>().rimList;
        vehicleHoodDecalList = transform.Find("CustomizationFeatures/HoodDecalList").GetComponent<VehicleDecalList>().decalList;
        vehicleDoorDecalList = transform.Find("CustomizationFeatures/DoorDecalList").GetComponent<VehicleDecalList>().decalList;
        rimColorList = transform.Find("CustomizationFeatures/RimColorList").GetComponent<ColorList>().colorList;
        caliperColorList = transform.Find("CustomizationFeatures/CaliperColorList").GetComponent<ColorList>().colorList;

        vehicleBody = transform.FindChild("Body");
        decalManager = transform.FindChild("Decals").GetComponent<DecalManager>();

        vehicleBodyMaterialList = new List<Material>();
        for (int i = 0; i < vehicleBody.childCount; i++)
        {
            foreach (Material mat in vehicleBody.GetChild(i).GetComponent<Renderer>().materials)
            {
                // Renderer.materials returns per-renderer copies whose names carry the (Instance)
                // suffix, so the match needs that suffix, and the color change affects only this
                // vehicle.
                if (mat.name == "VehicleBodyColor (Instance)")
                {
                    vehicleBodyMaterialList.Add(mat);
                }
            }
        }

        CreateCurWheelList();
    }

    private void CreateCurWheelList()
    {
        vehicleCurWheelList.Add(transform.Find("Caliper FL/Whl HD FL"));
        vehicleCurWheelList.Add(transform.Find("Caliper FR/Whl HD FR"));
        vehicleCurWheelList.Add(transform.Find("Caliper RL/Whl HD RL"));
        vehicleCurWheelList.Add(transform.Find("Caliper RR/Whl HD RR"));
    }

    public VehicleRim GetVehicleWheelList(int index)
    {
        return vehicleWheelOptionList[index].GetComponent<VehicleRim>();
    }

    /// <summary>
    /// The first-run test looks only at slot 0. For a vehicle named CarA whose initial slot 0 index
    /// is 2, it checks CarACustomization-0--2Unlocked; if that key is missing, every slot gets its
    /// initial index saved and marked unlocked.
    /// </summary>
    private void Start()
    {
        // Check if this is the first time the player gets ahold of this vehicle
        if (!ObscuredPrefs.HasKey(transform.name + "Customization-" + 0 + "--" + initialCustomizationItemIndexes[0] + "Unlocked"))
        {
            for (int i = 0; i < initialCustomizationItemIndexes.Length; i++)
            {
                SaveManager.SaveCustomizationItem(transform.name, i, initialCustomizationItemIndexes[i]);
                SaveManager.SaveUnlockValue(transform.name + "Customization-" + i + "--" + initialCustomizationItemIndexes[i], 1);
            }
        }

        // Each slot's saved option is then applied, so the vehicle appears as saved.
        for (int i = 0; i < initialCustomizationItemIndexes.Length; i++)
        {
            LoadPreviousCustomizationItem(i, -1);
        }
    }

    /// <summary>
    /// Applies option index to slot custItemId, from 0 (body color) to 5 (caliper color). A
    /// negative index also stores the saved option in customizationItemIndexes. Any other
    /// custItemId does nothing.
    /// </summary>
    public void LoadPreviousCustomizationItem(int custItemId, int index)
    {
        // If index is a negative number, then load the selected index at Start()
        if (index < 0)
        {
            customizationItemIndexes[custItemId] = SaveManager.GetCustomizationItem(transform.name, custItemId);

            index = customizationItemIndexes[custItemId];
        }
        

        switch (custItemId)
        {
            case 0: // Vehicle Body Color
                {
                    foreach (Material mat in vehicleBodyMaterialList)
                    {
                        mat.color = vehicleColorList[index].color;
                    }

                    break;
                }

            case 1: // Vehicle Hood Decal
                {
                    // Option 0 in each decal list means no decal, so RecreateDecal gets null
                    // sprites; its last argument is 0 for the hood and 1 for the door.
                    if (index == 0)
                    {
                        decalManager.RecreateDecal(null, null, 0);
                    }
                    else
                    {
                        decalManager.RecreateDecal(vehicleHoodDecalList[index].vehicleDecalSprite, null, 0);
                    }

                    break;
                }

            case 2: // Vehicle Door Decal
                {
                    if (index == 0)
                    {
                        decalManager.RecreateDecal(null, null, 1);
                    }
                    else
                    {
                        decalManager.RecreateDecal(vehicleDoorDecalList[index].vehicleDecalSprite, vehicleDoorDecalList[index].vehicleDecalSpriteReverse, 1);
                    }

                    break;
                }

            case 3: // Vehicle Wheel
                {
                    // Child i of the option object supplies the mesh for wheel i, in FL, FR, RL,
                    // RR order.
                    for (int i = 0; i < vehicleWheelOptionList[index].transform.childCount; i++)
                    {
                        // The option's child is cloned only to copy its mesh and then destroyed;
                        // the copied mesh is instantiated so the wheel gets its own mesh, and the
                        // wheel's old mesh is destroyed.
                        Transform wheelOptionCopy = Instantiate(vehicleWheelOptionList[index].transform.GetChild(i).transform);
                        Destroy(vehicleCurWheelList[i].GetComponent<MeshFilter>().mesh);
                        vehicleCurWheelList[i].GetComponent<MeshFilter>().mesh = Instantiate(wheelOptionCopy.GetComponent<MeshFilter>().sharedMesh);
                        Destroy(wheelOptionCopy.gameObject);
                    }

                    break;
                }

            case 4: // Vehicle Rim Color
                {
                    foreach (Transform rim in vehicleCurWheelList)
                    {
                        foreach (Material mat in rim.GetComponent<Renderer>().materials)
                        {
                            // The break means only the first material named VehicleRim on each
                            // wheel is recolored.
                            if (mat.name == "VehicleRim (Instance)")
                            {
                                mat.color = rimColorList[index].color;
                                break;
                            }
                        }
                    }
                    break;
                }

            case 5: // Vehicle Caliper Color
                {
                    foreach (Transform rim in vehicleCurWheelList)
                    {
                        // Calipers are the wheels' parent objects, so their renderer is reached
                        // through rim.parent.
                        foreach (Material mat in rim.parent.GetComponent<Renderer>().materials)
                        {
                            if (mat.name == "Caliper (Instance)")
                            {
                                mat.color = caliperColorList[index].color;
                                break;
                            }
                        }
                    }
                    break;
                }

            default:
                break;
        }
    }

    #region Getters and Setters

    public List<VehicleColor> VehicleColorList
    {
        get { return vehicleColorList; }
        set { vehicleColorList = value; }
    }
    public List<GameObject> VehicleWheelOptionList
    {
        get { return vehicleWheelOptionList; }
        set { vehicleWheelOptionList = value; }
    }
    public List<VehicleDecal> VehicleHoodDecalList
    {
        get { return vehicleHoodDecalList; }
        set { vehicleHoodDecalList = value; }
    }
	public List<VehicleDecal> VehicleDoorDecalList
    {
        get { return vehicleDoorDecalList; }
        set { vehicleDoorDecalList = value; }
    }
    public List<VehicleColor> RimColorList
    {
        get { return rimColorList; }
        set { rimColorList = value; }
    }
    public List<VehicleColor> CaliperColorList
    {
        get { return caliperColorList; }
        set { caliperColorList = value; }
    }
    /// <summary>
    /// Returns the array itself, so a write through it changes this vehicle's stored indexes.
    /// </summary>
    public int[] CustomizationItemIndexes
    {
        get { return customizationItemIndexes; }
    }

    #endregion
}
