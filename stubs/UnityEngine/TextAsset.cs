// Stand-in for Unity's UnityEngine.TextAsset: the text of a .txt file under Resources.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            content = text ?? "";
        }

        public string text => content;

        public override string ToString() => content;
    }
}
