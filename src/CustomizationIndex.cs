using UnityEngine;

// Item index of a garage button, set when the button list is built
public class CustomizationIndex : MonoBehaviour
{
    public int index;
}
