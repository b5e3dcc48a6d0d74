/*
 * Spawns NumberOfNPC yellow "@" labels at size 96, all at the world origin, as either TextMeshPro
 * or legacy TextMesh components.
 */
using UnityEngine;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType = 0;
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {}
        void Start()
        {
            // Add text objects.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // SpawnType 0 uses TextMeshPro. Any other value builds a TextMesh, which needs
                // TheFont assigned because both its material and its font come from it.
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMeshPro text = go.AddComponent<TextMeshPro>();
                    text.alignment = TextAlignmentOptions.Center;
                    text.fontSize = 96;
                    text.text = "@";
                    text.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMesh text = go.AddComponent<TextMesh>();
                    // The renderer's shared material is set to the font's material so the TextMesh
                    // draws with TheFont's glyphs.
                    text.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    text.font = TheFont;
                    text.anchor = TextAnchor.MiddleCenter;
                    text.fontSize = 96;
                    text.color = new Color32(255, 255, 0, 255);
                    text.text = "@";
                }  
            }
        }
    }
}
