/*
 * Simple certificate record with an id, directory name and DateTime creation date; the end date is
 * kept as an unparsed string.
 */
using System;

namespace NorveTix.Model;

public class CertificateInfo
{
    public int Cid { get; set; }
    public string? Dirname { get; set; }
    public DateTime Cdate { get; set; }
    public string? EndDate { get; set; }
}
