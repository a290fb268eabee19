/*
 * Describes one questionnaire: its title, age bounds kept as text, yes/no detail flags and an
 * untyped question bundle, plus a DeepCopy.
 */
namespace TorreLio.Model
{
    public class Questionnaire
    {
        public string PKID { get; set; } = "";
        public string Title { get; set; } = "";
        public string MinAge { get; set; } = "0";
        public string MaxAge { get; set; } = "150";
        public bool IsYesDetail { get; set; } = false;
        public bool IsNoDetail { get; set; } = false;
        public bool IsCorona { get; set; } = false;
        public object QuestionBundle;

        /// <summary>
        /// Copies each member into a new object; QuestionBundle is a plain object field copied by
        /// reference, so both copies point at the same bundle.
        /// </summary>
        public Questionnaire DeepCopy()
        {
            return new Questionnaire()
            {
                PKID = this.PKID,
                Title = this.Title,
                MinAge = this.MinAge,
                MaxAge = this.MaxAge,
                IsYesDetail = this.IsYesDetail,
                IsNoDetail = this.IsNoDetail,
                IsCorona = this.IsCorona,
                QuestionBundle = this.QuestionBundle
            };
        }
    }
}
