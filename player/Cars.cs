// The two cars, built the same in the menu and the race scenes, with what the scripts look up:
// body, decal projectors, customization lists, calipers and wheels, body trigger, sounds and gauges.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnitySampleAssets.Vehicles.Car;

/// <summary>
/// Each call creates a complete new car, so the menu and race scenes never share objects, materials
/// or meshes between cars. Every part is made through Child, which puts it at the given local
/// position under its parent.
/// </summary>
public static class Cars {
    // Body box: 2 m wide, 1 m high, 4 m long, its centre 0.75 m up (top at 1.25, sides at x = ±1).
    static readonly Vector3 BodySize = new Vector3(2f, 1f, 4f);
    /// <summary>
    /// The body mesh and the trigger collider both use BodySize and BodyCenter, so the trigger
    /// always matches the visible box. The decal positions in BuildDecals are typed-in literals
    /// that follow these values (1.25 = 0.75 + 0.5, ±1 = half of 2), so changing the box leaves
    /// them off the surface.
    /// </summary>
    static readonly Vector3 BodyCenter = new Vector3(0f, 0.75f, 0f);
    /// <summary>
    /// The caliper loop depends on this order. Index i goes left when even and to the front when
    /// below 2, so FL is at (-1, 1.4), FR at (1, 1.4), RL at (-1, -1.4) and RR at (1, -1.4). The
    /// rim options name their four children with the same strings.
    /// </summary>
    static readonly string[] WheelNames = { "FL", "FR", "RL", "RR" };

    /// <summary>
    /// Index 0 gets the first set of stats and the free price. Any other index gets the second set,
    /// and every non-free customization price rises by index × 250. The car comes back active, and
    /// callers deactivate it where it should start hidden.
    /// </summary>
    public static GameObject Build(Transform parent, int index) {
        GameObject car = Child("Vehicle" + index, parent, Vector3.zero);
        car.tag = "Vehicle";
        car.AddComponent<Rigidbody>();
        car.AddComponent<CarController>();
        car.AddComponent<CarControl>();
        car.AddComponent<VehicleController>();
        car.AddComponent<CarSound>();
        car.AddComponent<DriftCalculation>();
        VehicleFeature feature = car.AddComponent<VehicleFeature>();
        // Index 0 gives speed 60, acceleration 55, drift 50 and price 0. Any other index gives 85,
        // 75, 80 and 1500.
        feature.speedValue = index == 0 ? 60 : 85;
        feature.accelerationValue = index == 0 ? 55 : 75;
        feature.driftValue = index == 0 ? 50 : 80;
        feature.vehiclePrice = index == 0 ? 0 : 1500;
        // Six zeros, as many as the customization lists built below. Item 0 of each of those lists
        // costs 0.
        feature.initialCustomizationItemIndexes = new int[6];
        car.AddComponent<VehicleProblemSolver>();

        GameObject body = Child("Body", car.transform, Vector3.zero);
        // The mesh is centred 0.75 m above Body's origin, so the 1 m box spans y 0.25 to 1.25 and
        // leaves 0.25 m of clearance under the body.
        GameObject bodyMesh = Child("BodyMesh", body.transform, BodyCenter);
        bodyMesh.AddComponent<MeshFilter>().mesh = Box("BodyMesh", BodySize);
        bodyMesh.AddComponent<MeshRenderer>().sharedMaterials = new[] {
            Mat("VehicleBodyColor", Color.white), Mat("BrakeLights", Color.red), Mat("Glass", Color.black)
        };

        // One atlas is shared by the decal material and every decal sprite cut below. At 256 × 256
        // it holds two columns by four rows of 128 × 64 cells. Its pixels are not filled here.
        Texture2D atlas = new Texture2D(256, 256);
        atlas.name = "DecalAtlas";
        BuildDecals(car.transform, atlas);
        BuildCustomizationLists(car.transform, atlas, index);

        for (int i = 0; i < 4; i++) {
            float x = i % 2 == 0 ? -1f : 1f, z = i < 2 ? 1.4f : -1.4f;
            // The wheel box is 0.7 m tall and hangs from the caliper at y 0.35, so it spans y 0 to
            // 0.7 and touches the ground plane. Its 0.3 m width sits across the body side at x =
            // ±1.
            GameObject caliper = Child("Caliper " + WheelNames[i], car.transform, new Vector3(x, 0.35f, z));
            caliper.AddComponent<MeshRenderer>().sharedMaterials = new[] { Mat("Caliper", Color.gray) };
            // The starting wheel meshes are named "Rim0 FL" and so on, the same names that rim
            // option 0 gives its meshes in BuildCustomizationLists.
            GameObject wheel = Child("Whl HD " + WheelNames[i], caliper.transform, Vector3.zero);
            wheel.AddComponent<MeshFilter>().mesh = Box("Rim0 " + WheelNames[i], new Vector3(0.3f, 0.7f, 0.7f));
            wheel.AddComponent<MeshRenderer>().sharedMaterials = new[] { Mat("Tire", Color.black), Mat("VehicleRim", Color.gray) };
        }

        // The trigger sits two levels down, at ColliderMesh/MainBody-Trigger, and both levels have
        // a zero offset, so BodyCenter puts the trigger exactly over the body mesh.
        GameObject trigger = Child("MainBody-Trigger", Child("ColliderMesh", car.transform, Vector3.zero).transform, Vector3.zero);
        BoxCollider box = trigger.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = BodyCenter;
        box.size = BodySize;
        trigger.AddComponent<VehicleColCheck>();

        GameObject audio = Child("VehicleAudioList", car.transform, Vector3.zero);
        audio.AddComponent<VehicleAudioManager>();
        Child("EngineSound", audio.transform, Vector3.zero).AddComponent<AudioSource>();
        Child("SkidSound", audio.transform, Vector3.zero).AddComponent<AudioSource>();

        // The gauge is a child of the car, so it is switched on and off together with its car.
        GameObject gauge = UI.Obj("GaugeBar", car.transform);
        gauge.AddComponent<GaugeBar>().digitalSpeedometer = true;
        UI.Image("RPMNeedle", gauge.transform);
        UI.Image("SpeedNeedle", gauge.transform);
        UI.Text("SpeedText", UI.Obj("DigitalSpeedometer", gauge.transform).transform);
        return car;
    }

    // Projectors per DecalBuilder: each projects along its forward axis through its unit box.
    // The hood one looks down onto the front half of the roof; the door ones look in at the sides.
    static void BuildDecals(Transform car, Texture2D atlas) {
        // Each projector gets its own GameObject under Decals, and the single DecalManager
        // material carries the shared atlas.
        GameObject decals = Child("Decals", car, Vector3.zero);
        Material material = Mat("Decal", Color.white);
        material.mainTexture = atlas;
        decals.AddComponent<DecalManager>().material = material;
        // Euler(90, 0, 0) turns the forward axis to straight down. The projector sits at y 1.25,
        // the roof height, and at z 1, halfway along the front half of the 4 m body.
        Decal(decals.transform, "HoodDecal", new Vector3(0f, 1.25f, 1f), Quaternion.Euler(90f, 0f, 0f));
        // A yaw of 90 points the left projector's forward axis at +x, and -90 points the right one
        // at -x. Both start at x = ±1, on the body's side faces, at the body's mid-height of 0.75.
        Decal(decals.transform, "DoorDecalLeft", new Vector3(-1f, 0.75f, 0f), Quaternion.Euler(0f, 90f, 0f));
        Decal(decals.transform, "DoorDecalRight", new Vector3(1f, 0.75f, 0f), Quaternion.Euler(0f, -90f, 0f));
    }

    static void Decal(Transform parent, string name, Vector3 position, Quaternion rotation) {
        GameObject go = Child(name, parent, position);
        go.transform.localRotation = rotation;
        // Only depth is scaled, so each projector covers a 1 × 1 m patch and reaches half a unit
        // along its projection axis.
        go.transform.localScale = new Vector3(1f, 1f, 0.5f);
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();
        Decal decal = go.AddComponent<Decal>();
        decal.maxAngle = 60f;
        decal.pushDistance = 0.01f;
    }

    static void BuildCustomizationLists(Transform car, Texture2D atlas, int index) {
        Transform lists = Child("CustomizationFeatures", car, Vector3.zero).transform;
        // For car 1, extra is 250, so red paint costs 750 instead of 500. The first item of each
        // list stays free for both cars.
        int extra = index * 250;

        // Colours and prices are parallel arrays. Colors reads one price per colour, so each price
        // array must be at least as long as its colour array.
        Colors(lists, "ColorList", new[] { Color.white, Color.red, Color.blue, Color.black }, new[] { 0, 500 + extra, 1000 + extra, 2500 + extra });

        VehicleRimList rims = Child("WheelList", lists, Vector3.zero).AddComponent<VehicleRimList>();
        int[] rimPrices = { 0, 800 + extra, 1500 + extra };
        for (int r = 0; r < rimPrices.Length; r++) {
            // The options are stored in price order. Option r's sprite and meshes are all named
            // with "Rim" + r, and its four children take the wheel names, for example "Rim1 RR".
            GameObject option = Child("Rim" + r, rims.transform, Vector3.zero);
            VehicleRim rim = option.AddComponent<VehicleRim>();
            rim.vehicleRimSprite = UI.Blank("Rim" + r);
            rim.vehicleWheelPrice = rimPrices[r];
            foreach (string wheel in WheelNames)
                Child(wheel, option.transform, Vector3.zero).AddComponent<MeshFilter>().mesh = Box("Rim" + r + " " + wheel, new Vector3(0.3f, 0.7f, 0.7f));
            // Every option is deactivated before it is listed, so none of the alternative rim
            // meshes shows from this builder.
            option.SetActive(false);
            rims.rimList.Add(option);
        }

        // Decal atlas rows of 128 x 64: hood decals in the first two, door decals and their
        // reversed copies (right half) in the last two.
        VehicleDecalList hood = Child("HoodDecalList", lists, Vector3.zero).AddComponent<VehicleDecalList>();
        // The first entry in each decal list has no sprites and costs nothing, which gives the "no
        // decal" choice. Door entries carry a second sprite and hood entries do not.
        hood.decalList.Add(new VehicleDecal(null, null, 0));
        hood.decalList.Add(new VehicleDecal(Cut(atlas, "HoodStripe", 0, 0), null, 750 + extra));
        hood.decalList.Add(new VehicleDecal(Cut(atlas, "HoodFlame", 0, 64), null, 1200 + extra));
        VehicleDecalList door = Child("DoorDecalList", lists, Vector3.zero).AddComponent<VehicleDecalList>();
        door.decalList.Add(new VehicleDecal(null, null, 0));
        // The normal door sprite takes the left cell (x 0) and its reverse copy takes the right
        // cell (x 128) of the same row.
        door.decalList.Add(new VehicleDecal(Cut(atlas, "DoorNumber", 0, 128), Cut(atlas, "DoorNumberReverse", 128, 128), 600 + extra));
        // y 192 plus the 64-pixel height reaches exactly 256. Cut's fixed 128 × 64 rectangle keeps
        // every cell inside the atlas only while x ≤ 128 and y ≤ 192.
        door.decalList.Add(new VehicleDecal(Cut(atlas, "DoorStripe", 0, 192), Cut(atlas, "DoorStripeReverse", 128, 192), 900 + extra));

        Colors(lists, "RimColorList", new[] { Color.gray, Color.black, Color.yellow }, new[] { 0, 300 + extra, 800 + extra });
        Colors(lists, "CaliperColorList", new[] { Color.gray, Color.red, Color.yellow }, new[] { 0, 200 + extra, 400 + extra });
    }

    /// <summary>
    /// The list is filled in array order, so index 0 is always the free default colour given first.
    /// </summary>
    static void Colors(Transform parent, string name, Color[] colors, int[] prices) {
        ColorList list = Child(name, parent, Vector3.zero).AddComponent<ColorList>();
        for (int i = 0; i < colors.Length; i++)
            list.colorList.Add(new VehicleColor { color = colors[i], price = prices[i] });
    }

    /// <summary>
    /// The rectangle is in the atlas's pixel coordinates, and the pivot sits at the centre of the
    /// cell.
    /// </summary>
    static Sprite Cut(Texture2D atlas, string name, int x, int y) {
        Sprite sprite = Sprite.Create(atlas, new Rect(x, y, 128, 64), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    static GameObject Child(string name, Transform parent, Vector3 localPosition) {
        GameObject go = new GameObject(name);
        // Passing worldPositionStays as false keeps the new object's local transform untouched
        // when it is parented. A null parent leaves the object at the scene root.
        if (parent != null)
            go.transform.SetParent(parent, false);
        // The position is set after parenting, so it is always relative to the parent.
        go.transform.localPosition = localPosition;
        return go;
    }

    static Material Mat(string name, Color color) {
        // A new material is made on every call. Recolouring one part, such as the body colour,
        // therefore never affects another part or the other car.
        Material material = new Material(Shader.Find("Diffuse"));
        material.name = name;
        material.color = color;
        return material;
    }

    // A box of 24 vertices (4 a face, with the face's normal) and 12 triangles wound clockwise
    // seen from outside, as Unity draws front faces.
    public static Mesh Box(string name, Vector3 size) {
        // h is the half-extent. For the body size (2, 1, 4), h is (1, 0.5, 2).
        Vector3 h = size * 0.5f;
        // Each row holds a normal n and two in-face axes u and v, chosen so that u × v = n (for
        // example up × forward = right). Together with the fixed index pattern below, this gives
        // all six faces the same winding.
        Vector3[][] faces = {
            new[] { Vector3.right, Vector3.up, Vector3.forward },
            new[] { Vector3.left, Vector3.forward, Vector3.up },
            new[] { Vector3.up, Vector3.forward, Vector3.right },
            new[] { Vector3.down, Vector3.right, Vector3.forward },
            new[] { Vector3.forward, Vector3.right, Vector3.up },
            new[] { Vector3.back, Vector3.up, Vector3.right }
        };
        List<Vector3> vertices = new List<Vector3>();
        List<Vector3> normals = new List<Vector3>();
        List<int> triangles = new List<int>();
        foreach (Vector3[] f in faces) {
            Vector3 n = f[0], u = f[1], v = f[2];
            // Face k uses vertices 4k to 4k+3, so first offsets that face's triangle indices.
            int first = vertices.Count;
            foreach (Vector2 c in new[] { new Vector2(-1, -1), new Vector2(-1, 1), new Vector2(1, 1), new Vector2(1, -1) }) {
                // On the right face with the body size, corner (-1, -1) gives (1, -1, -1) scaled
                // by h, which is (1, -0.5, -2).
                vertices.Add(Vector3.Scale(n + u * c.x + v * c.y, h));
                // Corners are duplicated for each face so every vertex takes that face's normal.
                // This keeps the shading flat and the edges sharp.
                normals.Add(n);
            }
            // The corners run in order c0 (-1, -1), c1 (-1, 1), c2 (1, 1), c3 (1, -1). The
            // triangles (0, 2, 1) and (0, 3, 2) split each quad along the diagonal from c0 to c2.
            triangles.AddRange(new[] { first, first + 2, first + 1, first, first + 3, first + 2 });
        }
        Mesh mesh = new Mesh();
        mesh.name = name;
        // The vertices are assigned before the triangles because Unity rejects triangle indices
        // that point past the current vertex array.
        mesh.vertices = vertices.ToArray();
        mesh.normals = normals.ToArray();
        mesh.triangles = triangles.ToArray();
        return mesh;
    }
}
