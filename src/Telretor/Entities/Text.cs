using TMPro;

namespace Telretor.Entities
{
    /// <summary>
    /// A label: the text of the TMP_Text on it or its children.
    /// </summary>
    public class Text : Node
    {
        protected string value = "";

        public virtual void SetText(string text)
        {
            value = text;
            TMP_Text label = GetComponentInChildren<TMP_Text>(true);
            if (label != null) label.text = text;
        }

        /// <summary>
        /// The data is shown as it is.
        /// </summary>
        public virtual void SetData(string data)
        {
            SetText(data);
        }
    }
}
