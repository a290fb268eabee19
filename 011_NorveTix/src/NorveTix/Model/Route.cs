/*
 * Property-only route row keyed by Year and Routeid. It ties a Wno and Srlno to a destination
 * (Destid, Deststat), a user and a wait section, and carries patient details such as name, Pregi,
 * age, gender and Jsdate.
 */
namespace NorveTix.Model
{
    public class Route
    {
        public int Year { get; set; }
        public int Routeid { get; set; }
        public int Wno { get; set; }
        public int Srlno { get; set; }
        public string Destid { get; set; }
        public int Deststat { get; set; }
        public string Userid { get; set; }
        public int Waitsect { get; set; }
        public string Cno { get; set; }
        public string Patient { get; set; }
        public string Pregi { get; set; }
        public string Age { get; set; }
        public System.DateTime Jsdate { get; set; }
        public string Gender { get; set; }
        public int Udept { get; set; }
        public string Descript { get; set; }
        public int Progid { get; set; }
        /// <summary>
        /// Jstime is typed object, so its runtime type must be checked before use.
        /// </summary>
        public object Jstime { get; set; }
        public string Descript2 { get; set; }
    }
}
