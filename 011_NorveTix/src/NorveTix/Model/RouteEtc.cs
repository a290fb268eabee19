/*
 * Small row linking an Etcid to a Routeid within a Year, with a Userwait int.
 */
namespace NorveTix.Model
{
    public class RouteEtc
    {
        public int Year { get; set; }
        public int Etcid { get; set; }
        public int Routeid { get; set; }
        public int Userwait { get; set; }
    }
}
