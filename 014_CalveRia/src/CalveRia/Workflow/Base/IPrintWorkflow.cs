using System.Drawing.Printing;
using QuadeRo.EMRModel;

namespace CalveRia.Workflow.Base
{
    /// <summary>
    /// 프린트 workflow
    /// </summary>
    public interface IPrintWorkflow : IBusinessWorkflow
    {
        /// <summary>
        /// 처방전 프린트
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="receipt"></param>
        /// <param name="isUsingForm"></param>
        /// <param name="printName"></param>
        /// <param name="printerTray"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        bool PrintPrescription(Chart chart, Receipt receipt, bool isUsingForm, string printName, PaperSourceKind printerTray, IResponse response, bool printForPahrm);

        /// <summary>
        /// 진료비 영수증 프린트
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="receipt"></param>
        /// <param name="printName"></param>
        /// <param name="printerTray"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        bool PrintReceiptDetail(Chart chart, Receipt receipt, string printName, PaperSourceKind printerTray, IResponse response);

        /// <summary>
        /// 납부확인서(카드승인내역서) 프린트
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="receipt"></param>
        /// <param name="printName"></param>
        /// <param name="printerTray"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        bool PrintReceiptPayment(Chart chart, Receipt receipt, string printName, PaperSourceKind printerTray, IResponse response);
    }
}
