/*
 * Holds one user's account and profile data: login ID and password text, name, position, gender,
 * contact and address fields, doctor and access flags, license details, employment dates and a
 * stamp image.
 */
using System;
using AlromexKiosk_Manager_Common.CommonType;

namespace TorreLio.Model
{
    public class User
    {
        public string UserId { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
        public string Position { get; set; } // 직위
        public 성별 Gender { get; set; }
        public string Rrn { get; set; }
        /// <summary>
        /// Birthday, JoinDate and DischargeDate are nullable, so a missing date is null rather than
        /// a default DateTime.
        /// </summary>
        public DateTime? Birthday { get; set; }
        public string Telephone { get; set; }
        public string ZipCode { get; set; }
        public string Address { get; set; }
        public bool IsDoctor { get; set; }
        public string HospitalId { get; set; }
        public string Pager { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string School { get; set; }
        public string Graduate { get; set; }
        public string LicenseId { get; set; }
        public string SpecialLicenseId { get; set; }
        public string SpecialSubject { get; set; }
        public bool IsAccess { get; set; }
        public DateTime? JoinDate { get; set; }
        public DateTime? DischargeDate { get; set; }
        /// <summary>
        /// Raw image bytes with no initializer, so the property is null until it is assigned.
        /// </summary>
        public byte[] StampImg { get; set; }
    }
}
