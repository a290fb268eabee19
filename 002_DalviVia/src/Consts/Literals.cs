/*
 * Holds the fixed strings and characters the program shares: database and protocol literals,
 * configuration-file key names, socket command names, payment state names, punctuation, and
 * affixes joined to codes and ages. Every member is a static readonly field inside a nested static
 * class, so it is set once when that class is first used and is reached as Literals.Symbols.Comma
 * and the like. Nothing here reads or changes other state.
 */
namespace DalviVia.Consts
{
    public static class Literals
    {
        /// <summary>
        /// This is the four-letter text NULL, not a null reference. A string matches it only by
        /// content, so a real null never equals it.
        /// </summary>
        public static readonly string NullString = "NULL";
        public static readonly string ProviderName = "NORLADOR";
        public static readonly string DefaultUserId = "ZalraRenSelfDesk";
        public static readonly string AuthCheck = "1";
        public static readonly string A4Printing = "A4";
        public static readonly string FormPrinting = "PRESCRIPTION";

        #region config file key
        /// <summary>
        /// These are key names looked up in a configuration file, not the values themselves, so
        /// each must match the file's spelling exactly.
        /// </summary>
        public static readonly string DbmsKind = "DBMSKind";
        public static readonly string CommLinks = "CommLinks";
        public static readonly string EngineName = "EngineName";
        public static readonly string HostName = "HostName";
        public static readonly string PgHostIpAddress = "PGHostIpAddress";
        public static readonly string PgHostName = "PGHostName";
        public static readonly string PgPort = "PGPort";
        #endregion

        #region Via Socket Command
        /// <summary>
        /// These are command names exchanged over the socket. Only the string values travel, so
        /// renaming a field leaves the wire text unchanged, while editing a value changes what the
        /// other end receives.
        /// </summary>
        public static class Commands
        {
            public static readonly string PoststausWithJKey = "POSTSTAUSWITHJKEY";
            public static readonly string PostVisitRequest = "POSTVISITREQUEST";
            public static readonly string PostNewWait = "POSTNEWWAIT";
            public static readonly string PostWaitingNum = "POSTWAITINGNUM";

            public static readonly string PutRsvState = "PUTRSVSTATE";
            public static readonly string PutWaitRankEnd = "PUTWAITRANKEND";
        }
        #endregion

        // 결제에 대한 상태
        public static class PaymentState
        {
            public static readonly string Approval = "APPROVAL";
            public static readonly string Refund = "REFUND";
            public static readonly string StandBy = "STANDBY";
        }

        public static class Symbols
        {                        
            public static readonly string Comma = ",";
            public static readonly string Dash = "-";
            public static readonly string DirtyMark = "*";
            public static readonly string NewLine = "\n";
            public static readonly string O = "O";
            public static readonly string Point = ".";
            public static readonly string Question = "?";
            /// <summary>
            /// These are non-printing control characters U+0008 and U+0007, typed as char rather
            /// than string so they can go straight to string.Split(char) or a single-character
            /// comparison.
            /// </summary>
            public static readonly char SplitChar = (char)8;
            public static readonly char SplitChar2 = (char)7;
            public static readonly string SquareBracketOpen = "[";
            public static readonly string SquareBracketClose = "]";
            public static readonly string X = "X";
        }

        public static class Affixes
        {
            public static class Prefix
            {
                public static readonly string ZalraRenCno = "M_";
                public static readonly string ZalraRenFakeJKey = "ZALRAREN";
                public static readonly string ZalrarenPaymentFakeTransactionId = "ZALRAREN";
                public static readonly string DecisionLabel = "D";
            }
            public static class Postfix
            {
                /// <summary>
                /// These are unit suffixes appended to a number when an age is shown; for example,
                /// 5 with AgeYear gives "5세" and 8 with AgeMonth gives "8개월".
                /// </summary>
                public static readonly string AgeYear = "세";
                public static readonly string AgeMonth = "개월";
                public static readonly string DecisionLabel = "Result";
                public static readonly string Outpatient = "O";
                public static readonly string Inpatient = "I";
            }
        }
    }
}
