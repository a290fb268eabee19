/*
 * Groups kiosk settings into device, reception and payment parts, and describes each Jinryosil's
 * weekly hours, categories, questionnaires, notice and pause state. Every *_Json property is
 * write-only: assigning stored JSON text replaces the matching object or list. Null, empty or
 * unparsable text resets it to a new default instance instead. Categorys_Json first adds
 * CategoryUserSort to any element that lacks it, then deserializes. JinryosilInfo.DeepCopy clones
 * the seven days but shares its lists with the source.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using AlromexKiosk_Manager_Common.CommonType;
using AlromexKiosk_Manager_Common.Util;

namespace TorreLio.Model
{
    /// <summary>
    /// Each part starts as a default instance, so a fresh Setting can be read before any JSON is
    /// assigned.
    /// </summary>
    public class Setting
    {
        public DeviceSetting Device { get; set; } = new DeviceSetting();
        public ReceptionSetting Reception { get; set; } = new ReceptionSetting();
        public PaymentSetting Payment { get; set; } = new PaymentSetting();
        /// <summary>
        /// Fields missing from the JSON keep the defaults from DeviceSetting's initializers,
        /// because Json.NET constructs the object first and then sets only the properties it finds
        /// in the text.
        /// </summary>
        public string Device_Json
        {
            set
            {
                try
                {
                    // Null or empty text is treated as no stored settings and yields a default
                    // DeviceSetting without calling the parser.
                    if (string.IsNullOrEmpty(value))
                        Device = new DeviceSetting();
                    else
                        Device = @JsonConvert.DeserializeObject<DeviceSetting>(value);
                }
                catch
                {
                    // Malformed JSON or a type mismatch ends up here; the input is discarded and
                    // the defaults are used instead of passing the exception on.
                    Device = new DeviceSetting();
                }
            }
        }
        /// <summary>
        /// Uses the same pattern as Device_Json, so a fallback ReceptionSetting starts with
        /// IsNewReceptionUse and IsPatientMemoUse true.
        /// </summary>
        public string Reception_Json
        {
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                        Reception = new ReceptionSetting();
                    else
                        Reception = @JsonConvert.DeserializeObject<ReceptionSetting>(value);
                }
                catch
                {
                    Reception = new ReceptionSetting();
                }
            }
        }
        /// <summary>
        /// Uses the same pattern for PaymentSetting; a fallback instance has IsPaymentTax true and
        /// an empty DocumentTypes list.
        /// </summary>
        public string Payment_Json
        {
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                        Payment = new PaymentSetting();
                    else
                        Payment = @JsonConvert.DeserializeObject<PaymentSetting>(value);
                }
                catch
                {
                    Payment = new PaymentSetting();
                }
            }
        }
    }

    /// <summary>
    /// Only the seven day hour sets, Categorys and QuestionnaireKeys have JSON setters here;
    /// Questionnaire, tmpCategorys and the scalar members are assigned directly.
    /// </summary>
    public class JinryosilInfo
    {
        public string PCID { get; set; } = "";
        public bool IsUse { get; set; } = true;
        public string JinryosilName { get; set; } = "";
        public IndividualHours Monday { get; set; } = new IndividualHours();
        public IndividualHours Tuesday { get; set; } = new IndividualHours();
        public IndividualHours Wednesday { get; set; } = new IndividualHours();
        public IndividualHours Thursday { get; set; } = new IndividualHours();
        public IndividualHours Friday { get; set; } = new IndividualHours();
        public IndividualHours Saturday { get; set; } = new IndividualHours();
        public IndividualHours Sunday { get; set; } = new IndividualHours();
        public string Subject { get; set; } = "";
        public bool IsCategoryUse { get; set; } = false;
        public List<Category> Categorys { get; set; } = new List<Category>();
        /// <summary>
        /// No setter in this class fills it, but DeepCopy passes the same list instance to the
        /// copy.
        /// </summary>
        public List<Category> tmpCategorys { get; set; } = new List<Category>();

        public List<string> QuestionnaireKeys { get; set; } = new List<string>();
        /// <summary>
        /// Holds loaded Questionnaire objects, separate from the key strings in QuestionnaireKeys;
        /// nothing here keeps the two lists in step.
        /// </summary>
        public List<Questionnaire> Questionnaire { get; set; } = new List<Questionnaire>();

        public string NoticeContent { get; set; } = "";

        public bool IsNoticeUse { get; set; } = false;
        public bool IsPauseUse { get; set; } = false;
        public string PauseReason { get; set; } = "";
        public string PauseDay { get; set; } = "";

        /// <summary>
        /// All seven day setters follow this form: valid text parses into a new IndividualHours,
        /// and empty or bad input gives one whose times are all "00:00" with every flag false.
        /// </summary>
        public string Monday_Json
        {
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                        Monday = new IndividualHours();
                    else
                        Monday = JsonConvert.DeserializeObject<IndividualHours>(value);
                }
                catch
                {
                    Monday = new IndividualHours();
                }
            }
        }
        public string Tuesday_Json
        {
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                        Tuesday = new IndividualHours();
                    else
                        Tuesday = JsonConvert.DeserializeObject<IndividualHours>(value);
                }
                catch
                {
                    Tuesday = new IndividualHours();
                }
            }
        }
        public string Wednesday_Json
        {
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                        Wednesday = new IndividualHours();
                    else
                        Wednesday = JsonConvert.DeserializeObject<IndividualHours>(value);
                }
                catch
                {
                    Wednesday = new IndividualHours();
                }
            }
        }
        public string Thursday_Json
        {
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                        Thursday = new IndividualHours();
                    else
                        Thursday = JsonConvert.DeserializeObject<IndividualHours>(value);
                }
                catch
                {
                    Thursday = new IndividualHours();
                }
            }
        }
        public string Friday_Json
        {
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                        Friday = new IndividualHours();
                    else
                        Friday = JsonConvert.DeserializeObject<IndividualHours>(value);
                }
                catch
                {
                    Friday = new IndividualHours();
                }
            }
        }
        public string Saturday_Json
        {
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                        Saturday = new IndividualHours();
                    else
                        Saturday = JsonConvert.DeserializeObject<IndividualHours>(value);
                }
                catch
                {
                    Saturday = new IndividualHours();
                }
            }
        }
        public string Sunday_Json
        {
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                        Sunday = new IndividualHours();
                    else
                        Sunday = JsonConvert.DeserializeObject<IndividualHours>(value);
                }
                catch
                {
                    Sunday = new IndividualHours();
                }
            }
        }
        /// <summary>
        /// Walks the array as raw JSON first, adding CategoryUserSort set to false on any element
        /// without that key, then deserializes the adjusted text into Categorys.
        /// </summary>
        public string Categorys_Json
        {
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                        Categorys = new List<Category>();
                    else
                    {
                        Newtonsoft.Json.Linq.JArray jArray = Newtonsoft.Json.Linq.JArray.Parse(value);

                        // Each element is cast to JObject, so an array holding a value that is not
                        // an object throws here, and the catch below empties the whole list.
                        foreach (Newtonsoft.Json.Linq.JObject item in jArray)
                        {
                            // The ?? only applies when the key is missing; a key that is present
                            // with a JSON null returns a null token rather than C# null and is
                            // left as it is.
                            item["CategoryUserSort"] = item["CategoryUserSort"] ?? false;
                        }

                        // Turns the edited array back into text so that JsonConvert does the typed
                        // conversion; the indentation has no effect on the result.
                        string jsonWithDefault = jArray.ToString(Formatting.Indented);

                        Categorys = @JsonConvert.DeserializeObject<List<Category>>(jsonWithDefault);
                    }
                }
                catch (System.Exception)
                {
                    // Any failure in parsing, casting or conversion drops every category rather
                    // than keeping a partial list.
                    Categorys = new List<Category>();
                }
            }
        }

        /// <summary>
        /// Uses the same empty-list fallback as the other setters, here for the questionnaire key
        /// strings.
        /// </summary>
        public string QuestionnaireKeys_JSON
        {
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                        QuestionnaireKeys = new List<string>();
                    else
                        QuestionnaireKeys = @JsonConvert.DeserializeObject<List<string>>(value);
                }
                catch
                {
                    QuestionnaireKeys = new List<string>();
                }
            }
        }


        /// <summary>
        /// Shallow copy: the day objects and all lists are shared with the source.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// Each day is copied with IndividualHours.Clone, so editing the copy's hours leaves the
        /// source unchanged; Categorys, tmpCategorys, QuestionnaireKeys and Questionnaire are
        /// assigned by reference and stay shared.
        /// </summary>
        public JinryosilInfo DeepCopy()
        {
            return new JinryosilInfo()
            {
                Monday = (IndividualHours)this.Monday.Clone(),
                Tuesday = (IndividualHours)this.Tuesday.Clone(),
                Wednesday = (IndividualHours)this.Wednesday.Clone(),
                Thursday = (IndividualHours)this.Thursday.Clone(),
                Friday = (IndividualHours)this.Friday.Clone(),
                Saturday = (IndividualHours)this.Saturday.Clone(),
                Sunday = (IndividualHours)this.Sunday.Clone(),
                NoticeContent = this.NoticeContent,
                PauseReason = this.PauseReason,
                Categorys = this.Categorys,
                PCID = this.PCID,
                IsUse = this.IsUse,
                JinryosilName = this.JinryosilName,
                Subject = this.Subject,
                IsCategoryUse = this.IsCategoryUse,
                tmpCategorys = this.tmpCategorys,
                QuestionnaireKeys = this.QuestionnaireKeys,
                Questionnaire = this.Questionnaire,
                IsNoticeUse = this.IsNoticeUse,
                IsPauseUse = this.IsPauseUse,
                PauseDay = this.PauseDay
            };
        }
    }

    /// <summary>
    /// One category entry; CategoryList holds its item strings and starts as an empty list.
    /// </summary>
    public class Category
    {
        public bool isUse { get; set; }
        public string CategoryName { get; set; }
        public bool CategoryUserSort { get; set; } = false;
        public List<string> CategoryList { get; set; } = new List<string>();
    }
}
