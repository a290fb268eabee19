/*
 * Base class for the fee models: it bundles the chart, receipt, document list and identifiers that
 * Fee and MobileFee inherit.
 */
using System.Collections.Generic;

namespace QuadeRo.EMRModel
{
    public class BaseFee
    {
        public string VAN { get; set; } = string.Empty;

        public Chart chart { get; set; }

        public List<Document> Documents { get; set; }

        public string yNum { get; set; } = string.Empty;

        public Receipt receipt { get; set; }
    }
}
