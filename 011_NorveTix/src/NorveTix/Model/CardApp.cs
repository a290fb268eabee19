/*
 * Property-only model of a card approval keyed by Year, Rno and Cno, holding the approved amount
 * with its non-tax and tax parts, the auth number, card company, and current and original approval
 * dates.
 */
using System;

namespace NorveTix.Model
{
    public class CardApp
    {
        public int Year { get; set; }
        public int Rno { get; set; }
        /// <summary>
        /// The null! initializer only silences nullable warnings; the value stays null until
        /// something assigns it.
        /// </summary>
        public string Cno { get; set; } = null!;
        public int ApCardAmt { get; set; }
        public string ApAuthNum { get; set; } = null!;
        public string Allot { get; set; } = null!;
        public DateTime AppDate { get; set; }
        public DateTime OrgAppDate { get; set; }
        public int IsApproval { get; set; }
        /// <summary>
        /// AppTime and OrgAppTime are untyped objects, so their runtime type must be checked before
        /// use.
        /// </summary>
        public object? AppTime { get; set; }
        public object? OrgAppTime { get; set; }
        public string? Yoyangnum { get; set; }
        public string CardComp { get; set; } = null!;
        public int? VanMode { get; set; }
        public int ApNonTaxCardAmt { get; set; }
        public int ApTaxCardAmt { get; set; }
    }
}
