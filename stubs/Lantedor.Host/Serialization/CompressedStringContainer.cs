// Stand-in for the host platform's carrier of a (compressed when stored) text: here the text itself.
namespace Lantedor.Serialization
{
    public class CompressedStringContainer
    {
        public CompressedStringContainer(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public static implicit operator string(CompressedStringContainer container) => container?.Text;

        public override string ToString() => Text;
    }
}
