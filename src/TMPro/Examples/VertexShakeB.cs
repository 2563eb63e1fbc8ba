/*
 * Makes a TMP_Text shimmer by rewriting its mesh vertices in a coroutine that never ends: every
 * 0.1 s each visible character is rescaled by a random factor around its own quad midpoint, and
 * every character in a line is rotated by one small random angle around that line's centre. Awake
 * caches the text component, OnEnable and OnDisable add and remove a handler that marks the text
 * as changed, and Start launches the coroutine. The changed flag tells the coroutine to reallocate
 * its vertex buffers before writing into them, because vertex counts may no longer match the text.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using System.Collections.Generic;

namespace TMPro.Examples
{
    public class VertexShakeB : MonoBehaviour
    {
        /// <summary>
        /// Cached in Awake; Start runs after Awake, so the coroutine can use it.
        /// </summary>
        private TMP_Text m_TextComponent;
        /// <summary>
        /// Set by the event handler and cleared by the coroutine once its buffers are resized.
        /// </summary>
        private bool hasTextChanged;

        public float AngleMultiplier = 1f;
        public float SpeedMultiplier = 1f;
        public float CurveScale = 1f;
        void Awake()
        {
            m_TextComponent = GetComponent<TMP_Text>();
        }

        void OnEnable()
        {
            // Subscribe to event fired when text object has been regenerated.
            TMPro_EventManager.TEXT_CHANGED_EVENT.Add(ON_TEXT_CHANGED);
        }

        void OnDisable()
        {
            // Paired with the subscription in OnEnable so a disabled component stops receiving
            // callbacks.
            TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(ON_TEXT_CHANGED);
        }

        void Start()
        {
            StartCoroutine(AnimateVertexPositions());
        }

        /// <summary>
        /// The event fires for every text object, so only the one on this GameObject raises the
        /// flag.
        /// </summary>
        void ON_TEXT_CHANGED(UnityEngine.Object obj)
        {
            if (obj == m_TextComponent)
                hasTextChanged = true;
        }

        /// <summary>
        /// Each pass reads positions from textInfo's vertex arrays, which this code never writes,
        /// and stores results in copyOfVertices, which is what the meshes receive, so the random
        /// scale and tilt do not build up from one pass to the next.
        /// </summary>
        IEnumerator AnimateVertexPositions()
        {
            // Force an update of the mesh to get valid information.
            m_TextComponent.ForceMeshUpdate();


            TMP_TextInfo textInfo = m_TextComponent.textInfo;
            // Copy of the original vertices.
            Vector3[][] copyOfVertices = new Vector3[0][];

            // Starts true because the copy begins with no arrays, so the first pass must allocate
            // them.
            hasTextChanged = true;

            while (true)
            {
                // Allocate new vertices
                if (hasTextChanged)
                {
                    // The outer array only grows; when there are fewer meshes, spare slots are
                    // left as they are and the push loop stops at meshInfo.Length.
                    if (copyOfVertices.Length < textInfo.meshInfo.Length)
                        copyOfVertices = new Vector3[textInfo.meshInfo.Length][];

                    // Each inner array is recreated at the mesh's current vertex count, so every
                    // index a character's quad can reach exists.
                    for (int i = 0; i < textInfo.meshInfo.Length; i++)
                    {
                        int length = textInfo.meshInfo[i].vertices.Length;
                        copyOfVertices[i] = new Vector3[length];
                    }

                    hasTextChanged = false;
                }

                int characterCount = textInfo.characterCount;

                // With no characters the meshes are left untouched and the loop checks again after
                // 0.25 s.
                if (characterCount == 0)
                {
                    yield return new WaitForSeconds(0.25f);
                    continue;
                }

                int lineCount = textInfo.lineCount;
                for (int l = 0; l < lineCount; l++)
                {
                    int first_char_index = textInfo.lineInfo[l].firstCharacterIndex;
                    int last_char_index = textInfo.lineInfo[l].lastCharacterIndex;

                    // Midpoint of the first character's bottom-left corner and the last
                    // character's top-right corner, the centre of the line's box; all characters
                    // in the line pivot here.
                    Vector3 centreBottomPos = (textInfo.characterInfo[first_char_index].bottomLeft + textInfo.characterInfo[last_char_index].topRight) / 2.0f;

                    // One angle per line per pass, between -0.25 and 0.25 degrees about Z, so the
                    // whole line tilts together.
                    Quaternion q = Quaternion.Euler(0,0, Random.Range(-0.25f, 0.25f));

                    

                    
                    for (int i = first_char_index; i <= last_char_index; i++)
                    {

                        // Skip characters that are not visible
                        if (!textInfo.characterInfo[i].isVisible)
                            continue;


                        // Get the index of the mesh used by this character.
                        int meshIndex = textInfo.characterInfo[i].materialReferenceIndex;

                        // Index of this character's first vertex; its quad occupies vertexIndex to
                        // vertexIndex + 3 in mesh meshIndex.
                        int vertexIndex = textInfo.characterInfo[i].vertexIndex;

                        // Get a reference to the vertices array.
                        Vector3[] vertices = textInfo.meshInfo[meshIndex].vertices;


                        //Rotate I
                        
                        Vector3 charMidBasline = (vertices[vertexIndex + 0] + vertices[vertexIndex + 2]) / 2;

                        // Moving the quad so its midpoint sits at the origin makes the following
                        // scale act around the character itself rather than around the text's
                        // origin.
                        copyOfVertices[meshIndex][vertexIndex + 0] = vertices[vertexIndex + 0] - charMidBasline;
                        copyOfVertices[meshIndex][vertexIndex + 1] = vertices[vertexIndex + 1] - charMidBasline;
                        copyOfVertices[meshIndex][vertexIndex + 2] = vertices[vertexIndex + 2] - charMidBasline;
                        copyOfVertices[meshIndex][vertexIndex + 3] = vertices[vertexIndex + 3] - charMidBasline;

                        float scale = Random.Range(0.95f, 1.05f);
                        // Scale is drawn per character; the matrix scales about the origin, then
                        // adds its Vector3.one translation. Example: a corner 2 units right of the
                        // midpoint, scaled by 1.05, lands 2.1 units right before that translation.
                        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.one, Quaternion.identity, Vector3.one * scale);

                        copyOfVertices[meshIndex][vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 0]);
                        copyOfVertices[meshIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 1]);
                        copyOfVertices[meshIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 2]);
                        copyOfVertices[meshIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 3]);

                        // Puts the quad back around its original midpoint.
                        copyOfVertices[meshIndex][vertexIndex + 0] += charMidBasline;
                        copyOfVertices[meshIndex][vertexIndex + 1] += charMidBasline;
                        copyOfVertices[meshIndex][vertexIndex + 2] += charMidBasline;
                        copyOfVertices[meshIndex][vertexIndex + 3] += charMidBasline;

                        //Rotate II
                        copyOfVertices[meshIndex][vertexIndex + 0] -= centreBottomPos;
                        copyOfVertices[meshIndex][vertexIndex + 1] -= centreBottomPos;
                        copyOfVertices[meshIndex][vertexIndex + 2] -= centreBottomPos;
                        copyOfVertices[meshIndex][vertexIndex + 3] -= centreBottomPos;

                        // The quad was just shifted by centreBottomPos, so the line's angle q
                        // turns it around the line centre, and adding centreBottomPos back
                        // restores its place.
                        matrix = Matrix4x4.TRS(Vector3.one, q, Vector3.one);

                        copyOfVertices[meshIndex][vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 0]);
                        copyOfVertices[meshIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 1]);
                        copyOfVertices[meshIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 2]);
                        copyOfVertices[meshIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 3]);

                        copyOfVertices[meshIndex][vertexIndex + 0] += centreBottomPos;
                        copyOfVertices[meshIndex][vertexIndex + 1] += centreBottomPos;
                        copyOfVertices[meshIndex][vertexIndex + 2] += centreBottomPos;
                        copyOfVertices[meshIndex][vertexIndex + 3] += centreBottomPos;

                    }

                }


                // Push all vertices into mesh
                for (int i = 0; i < textInfo.meshInfo.Length; i++)
                {
                    // Update the mesh with new vertex attribute.
                    textInfo.meshInfo[i].mesh.vertices = copyOfVertices[i];
                    // Hands mesh i, now holding the copied vertices, back to the text component
                    // for display.
                    m_TextComponent.UpdateGeometry(textInfo.meshInfo[i].mesh, i);
                }

                // About ten updates per second, so the shake moves in steps rather than smoothly.
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
