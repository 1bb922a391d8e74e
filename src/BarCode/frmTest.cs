/*
 * Hosts a report designer and two search inputs: as the user types, each input sends its trimmed
 * text as a keyword to a remote service and fills its suggestions from the returned "table". The
 * combo box binds directly to the result rows and reopens its dropdown. The extended text box
 * receives a list of non-empty "name" values and asks for page 1 with 20 rows per page.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Zenberex.BelreMex.Contract.Data;
using BarCode.Util;
using Stimulsoft.Report;

namespace BarCode
{
    public partial class frmTest : XFrame.Win.Forms.BaseForm
    {
        public frmTest()
        {
            InitializeComponent();
            // A new, empty report is handed to the designer so it opens on a blank layout.
            StiReport report = new StiReport();
      
            this.stiDesignerControl1.Report = report;
         
        }

        /// <summary>
        /// Runs on every text edit, so each keystroke makes a blocking service call, even when the
        /// trimmed text is empty.
        /// </summary>
        private void comboBox1_TextUpdate(object sender, EventArgs e)
        {
            BelreMexERPServerCaller service = new BelreMexERPServerCaller(5022, AppUtil.BarCodeSoaUrl);
            RequestPacket reqPack = new RequestPacket("GetOnlineStoretProductTable");
            reqPack.Version = 3;
            reqPack.SetParameter("rentid", 5022);
            reqPack.SetParameter("chainid", 621);
            reqPack.SetParameter("keyword", comboBox1.Text.Trim());
            
          
            ResponsePacket response = service.Entrance(reqPack);

            // Only a positive State updates the list; otherwise the current items and text stay as
            // they are.
            if (response.State > 0)
            {
               

                DataTable data = response.GetResultItemValue("table") as DataTable;
                string text = comboBox1.Text;
                int pos = comboBox1.SelectionStart;

                // DataSource is cleared first because Items cannot be modified while the combo box
                // is bound.
                comboBox1.DataSource = null;
                comboBox1.Items.Clear();

                comboBox1.DataSource = data.DefaultView;
                comboBox1.DisplayMember = "name";
                comboBox1.ValueMember = "name";

                comboBox1.DroppedDown = true;
                // Binding selects the first row: the user's text and caret come back.
                comboBox1.Text = text;
                comboBox1.SelectionStart = pos;
            }
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
           
        }

        private void textBoxExt1_TextChanged(object sender, EventArgs e)
        {

            ArrayList source = new ArrayList();

            // Blank or whitespace-only input returns before any request, leaving the previous
            // ChoiceArray in place.
            if (string.IsNullOrEmpty(textBoxExt1.Text.Trim()))
            {
                return;
            }

            string url = "http://localhost:10002/Hosting/SOADataGeter.svc";

            BelreMexERPServerCaller service = new BelreMexERPServerCaller(5022, url);
                        
            // The call is named through the Action property below, not through the constructor.
            RequestPacket reqPack = new RequestPacket("" );
            reqPack.Pager = new Pager { PageIndex = 1, PageSize = 20 };
            reqPack.Version = 3;
            reqPack.SetParameter("rentid", 5022);
            reqPack.SetParameter("chainid", 621);
            reqPack.Action = "ProductsAction.SearchProductsForPrint";
            reqPack.SetParameter("filed", "name");
            reqPack.SetParameter("keyword", textBoxExt1.Text.Trim());
         
            ResponsePacket response = service.Entrance(reqPack);

            if (response.State > 0)
            {
                DataTable data = response.GetResultItemValue("table") as DataTable;

                // Rows whose "name" gives null or empty through IfNull are skipped; duplicate
                // names are kept.
                foreach (DataRow row in data.Rows)
                {
                    if ( !string.IsNullOrEmpty(XFrame.Util._c.IfNull(row["name"])))
                    {
                        source.Add(XFrame.Util._c.IfNull(row["name"]));
                    }
                }

                // The whole suggestion list is replaced, and only after a successful response.
                textBoxExt1.ChoiceArray = source; 
            }
            
        }
    }
}
