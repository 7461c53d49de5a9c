/*
 * Places decals on the vehicle body that is this object's parent. RecreateDecal picks either the
 * single decal at index 0 or the pair from index 1 on, fits each one to its sprite and has
 * DecalBuilder project a mesh onto the body's first child. A null sprite only hides the chosen
 * decals, which is how Awake starts with the single one hidden.
 */
using UnityEngine;

public class DecalManager : MonoBehaviour {
    public Material material;
    GameObject vehicle;
    public int spriteIndex;

    GameObject bodyObject;
    Decal[] decals;

    void DeactivateDecal() {
        gameObject.SetActive(false);
    }

    void Awake() {
        vehicle = transform.parent.gameObject;
        decals = this.GetComponentsInChildren<Decal>();

        bodyObject = vehicle.transform.Find("Body").GetChild(0).gameObject;
        RecreateDecal(null, null, 0);
    }

    public void RecreateDecal(Sprite sprite, Sprite spriteReverse, int decalType) {
        int firstDecal;
        int endDecal;

        //Determines which decal to activate pair or single
        if (decalType == 0) {  //activate single decal
            firstDecal = 0;
            endDecal = 1;
        }else {  //Activate the pair
            firstDecal = 1;
            endDecal = decals.Length;
        }

        if (sprite != null) {
         
            for (int i = firstDecal; i <endDecal; i++) {
                Decal decal = decals[i];
                decal.gameObject.SetActive(true);
                decal.material = material;

                //Determines which sprite to activate pair or single
                if (decal.material != null && decal.material.mainTexture != null) {
                    // Only index 1 takes the reverse sprite; index 2 and beyond get the normal
                    // one.
                    if (i == 1 && spriteReverse != null)
                        decal.sprite = spriteReverse;
                    else
                        decal.sprite = sprite;

                    if (decal.sprite) {
                        // A sprite cut from a texture other than the material's main texture is
                        // dropped, so BuildDecal clears the mesh instead of mapping the wrong
                        // image.
                        if (decal.sprite.texture != decal.material.mainTexture) {
                            decal.sprite = null;
                        }
                    }
                }

                Vector3 scale = decal.transform.localScale;
                if (decal.sprite != null) {
                    // Height is fixed at 0.65 and width follows the sprite; a 200 by 100 sprite
                    // gives a scale of 1.3 by 0.65 with z unchanged.
                    float aspectRatio = decal.sprite.rect.width / decal.sprite.rect.height;
                    float height = 0.65f;

                    scale.y = height;
                    scale.x = aspectRatio * height;
                    decal.transform.localScale = scale;
                }
                decal.oldScale = decal.transform.localScale;
                decal.maxAngle = Mathf.Clamp(decal.maxAngle, 1, 180);
                decal.pushDistance = Mathf.Clamp(decal.pushDistance, 0.01f, 1.0f);
                BuildDecal(decal);
            }
        } else {
            for (int i = firstDecal; i < endDecal; i++) {
                decals[i].gameObject.SetActive(false);
            }
        }
    }

    private void BuildDecal(Decal decal)
    {
        MeshFilter meshFilter = decal.GetComponent<MeshFilter>();
        if (meshFilter == null)
            meshFilter = decal.gameObject.AddComponent<MeshFilter>();

        if (decal.renderer == null)
            decal.gameObject.AddComponent<MeshRenderer>();
        decal.renderer.material = decal.material;

        if (decal.material == null || decal.sprite == null)
        {
            meshFilter.mesh = null;
            return;
        }

        // The three static DecalBuilder calls run in this order for each decal; when CreateMesh
        // returns null, the filter keeps its previous mesh.
        DecalBuilder.BuildDecalForObject(decal, bodyObject);
        DecalBuilder.Push(decal.pushDistance);
        Mesh decalMesh = DecalBuilder.CreateMesh();
        if (decalMesh != null)
        {
            decalMesh.name = "DecalMesh";
            meshFilter.mesh = decalMesh;
        }
    }
    static bool IsLayerContains(LayerMask mask, int layer)
    {
        // Tests the bit for the layer in the mask; layer 3 checks bit value 8.
        return ((mask.value & (1 << layer)) != 0);
    }

    void Update() {

    }
}
