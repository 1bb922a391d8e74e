// Plain stand-in for the report engine (renderer): the text form of rendered pages, as the viewer
// shows them and Print writes them.
using System.Collections.Generic;
using System.Text;

namespace Stimulsoft.Report.Preview
{
    internal static class StiPagesText
    {
        internal static string Of(IList<string> pages)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < pages.Count; i++)
                text.AppendLine("--- Page " + (i + 1) + " of " + pages.Count + " ---").AppendLine(pages[i]);
            return text.ToString();
        }
    }
}
