// Stand-in for TextMeshPro's text (TMPro): a fixed-width layout into a mesh, drawn nowhere.
using UnityEngine;
using Object = UnityEngine.Object;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        string laidOut;

        public string text { get; set; } = string.Empty;
        public TMP_TextInfo textInfo { get; } = new();

        // Character c of line l is a quad from (c, -l - 1) to (c + 1, -l); a line ends with '\n'.
        public void ForceMeshUpdate()
        {
            laidOut = text;
            var count = text.Length;
            var (characters, vertices, lines) = (new TMP_CharacterInfo[count], new Vector3[count * 4], new List<TMP_LineInfo>());
            for (int i = 0, first = 0; i < count; i++)
            {
                var (bottomLeft, topRight) = (new Vector3(i - first, -lines.Count - 1, 0), new Vector3(i - first + 1, -lines.Count, 0));
                characters[i] = new TMP_CharacterInfo { bottomLeft = bottomLeft, topRight = topRight, isVisible = !char.IsWhiteSpace(text[i]), vertexIndex = i * 4 };
                new[] { bottomLeft, new Vector3(bottomLeft.x, topRight.y, 0), topRight, new Vector3(topRight.x, bottomLeft.y, 0) }.CopyTo(vertices, i * 4);
                if (text[i] == '\n' || i == count - 1)
                {
                    lines.Add(new TMP_LineInfo { firstCharacterIndex = first, lastCharacterIndex = i });
                    first = i + 1;
                }
            }
            (textInfo.characterCount, textInfo.lineCount, textInfo.characterInfo, textInfo.lineInfo) = (count, lines.Count, characters, lines.ToArray());
            textInfo.meshInfo[0].vertices = vertices;
            textInfo.meshInfo[0].mesh.vertices = vertices;
            TMPro_EventManager.TEXT_CHANGED_EVENT.Call(this);
        }

        public void UpdateGeometry(Mesh mesh, int index)
        {
        }

        void LateUpdate()
        {
            if (laidOut != text)
            {
                ForceMeshUpdate();
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_TextInfo
    {
        public int characterCount, lineCount;
        public TMP_CharacterInfo[] characterInfo = { };
        public TMP_LineInfo[] lineInfo = { };
        public TMP_MeshInfo[] meshInfo = { new TMP_MeshInfo { mesh = new Mesh() } };
    }

    public struct TMP_CharacterInfo
    {
        public Vector3 bottomLeft, topRight;
        public bool isVisible;
        public int materialReferenceIndex, vertexIndex;
    }

    public struct TMP_LineInfo
    {
        public int firstCharacterIndex, lastCharacterIndex;
    }

    public struct TMP_MeshInfo
    {
        public Mesh mesh;
        public Vector3[] vertices;
    }

    public sealed class TextEvent
    {
        Action<Object> listeners;

        public void Add(Action<Object> listener) => listeners += listener;
        public void Remove(Action<Object> listener) => listeners -= listener;
        internal void Call(Object text) => listeners?.Invoke(text);
    }

    public static class TMPro_EventManager
    {
        public static readonly TextEvent TEXT_CHANGED_EVENT = new();
    }
}
