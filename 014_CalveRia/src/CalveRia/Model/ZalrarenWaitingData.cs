namespace CalveRia.Model
{
    public class ZalrarenWaitingData
    {
        /// <summary>
        /// The w no
        /// </summary>
        public string Wno { get; set; }

        /// <summary>
        /// The js year
        /// </summary>
        public string JsYear { get; set; }

        /// <summary>
        /// The hospital title
        /// </summary>
        public string HospitalTitle { get; set; }

        /// <summary>
        /// The hospital tel
        /// </summary>
        public string HospitalTel { get; set; }

        /// <summary>
        /// The PC id
        /// </summary>
        public string PCId { get; set; }

        /// <summary>
        /// The js time
        /// </summary>
        public string JsTime { get; set; }

        /// <summary>
        /// The yoyang num
        /// </summary>
        public string YoyangNum { get; set; }

        /// <summary>
        /// The patient name
        /// </summary>
        public string PatientName { get; set; }

        /// <summary>
        /// The patient birthdate
        /// </summary>
        public string PatientBirthdate { get; set; }

        /// <summary>
        /// The patient phone
        /// </summary>
        public string PatientPhone { get; set; }

        /// <summary>
        /// The wait rank
        /// </summary>
        public string WaitRank { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString() => string.Join("|", new[]
                                                               {
                                                                   Wno,
                                                                   JsYear,
                                                                   HospitalTitle,
                                                                   HospitalTel,
                                                                   PCId,
                                                                   JsTime,
                                                                   YoyangNum,
                                                                   PatientName,
                                                                   PatientBirthdate,
                                                                   PatientPhone,
                                                                   WaitRank
                                                               });
    }
}
