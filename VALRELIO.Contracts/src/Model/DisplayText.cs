/*
 * An attribute that attaches one text string to what it decorates; the text can be changed after
 * construction.
 */
using System;

namespace VALRELIO.Contracts.Model
{
    public class DisplayText : Attribute
    {
        private string text;
        public DisplayText(String Text)
        {
            text = Text;
        }

        public String Text
        {
            get { return text; }
            set { text = value; }
        }


    }
}
