/*
 * Holds a street address in a base part, a detail part and a postal code, and the constructors
 * chain so each longer form sets one more part.
 */
using System;

namespace QuadeRo.EMRModel
{

    public class Address
    {
        public Address() { }

        public Address(string address)
        {
            this.@base = address;
        }

        public Address(string address, string zipCode) : this(address)
        {
            this.zipCode = zipCode;
        }


        public Address(string address, string detail, string zipCode) : this(address, zipCode)
        {
            this.detail = detail;
        }


        public string zipCode { get; set; } = String.Empty;
        public string @base { get; set; } = String.Empty;
        public string detail { get; set; } = String.Empty;

        /// <summary>
        /// Joins base and detail with one space even when detail is empty, so base "A" gives "A ".
        /// </summary>
        public string FullAddress => $"{@base} {detail}";

        /// <summary>
        /// Only the base part decides emptiness; the zip code and detail are ignored.
        /// </summary>
        public bool IsEmpty() => String.IsNullOrEmpty(@base);

        override public string ToString()

        {
            string result = string.Empty;

            if (!String.IsNullOrEmpty(@base))
            {
                result = @base;
            }

            return result;
        }
    }
}
