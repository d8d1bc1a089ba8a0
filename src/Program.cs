/*
 * Starts the Windows Forms application: builds a CDoc from the command-line arguments and opens
 * the ReportGenerator window only when ReadModelGeneralData returns true.
 */
using System;
using System.Windows.Forms;

using libxl;

namespace ReportGenerator
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] ArgList)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CDoc myDoc = new CDoc(ArgList);

            bool OKStatus = myDoc.ReadModelGeneralData();

            if (OKStatus)
                 Application.Run(new ReportGenerator(myDoc));
         }

        /// <summary>
        /// Builds a document from the arguments without reading model data.
        /// </summary>
        public static CDoc CreateNewDocument(string[] ArgList)
        {
            CDoc myDoc = new CDoc(ArgList);
            return myDoc;
        }
    }
}
