/*
 * Gives a default reception window from "09:00" to "18:00" as text, with Monday to Friday on and
 * weekends off; nothing here checks the times.
 */
namespace TorreLio.Model
{
    public class ReceptionHours
    {
        public string Start { get; set; } = "09:00";
        public string End { get; set; } = "18:00";
        public bool Monday { get; set; } = true;
        public bool Tuesday { get; set; } = true;
        public bool Wednsday { get; set; } = true;
        public bool Thursday { get; set; } = true;
        public bool Friday { get; set; } = true;
        public bool Saturday { get; set; } = false;
        public bool Sunday { get; set; } = false;
    }
}
