/*
 * Models questionnaire content. QuestionBundle is one question with its selections, results and
 * child items, linked to a parent question by index and choice. QuestionAnswer records the answers
 * to a question, DetailAnswer holds two paired selection and result sets, and QuestionDate pairs a
 * WNO with a date. The _JSON setters take stored JSON text and fall back to an empty list when the
 * text is null, empty or cannot be parsed.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using AlromexKiosk_Manager_Common.CommonType;

namespace TorreLio.Model
{
    /// <summary>
    /// Selection1/Result1 and Selection2/Result2 are kept as separate list pairs; AnswerCount
    /// defaults to One, and each selection set has its own multiple-choice flag.
    /// </summary>
    public class DetailAnswer
    {
        public AnswerCount AnswerCount { get; set; } = AnswerCount.One;
        public List<string> Selection1 { get; set; } = new List<string>();
        public List<string> Result1 { get; set; } = new List<string>();
        public List<string> Selection2 { get; set; } = new List<string>();
        public List<string> Result2 { get; set; } = new List<string>();
        public bool isSelection1Multiple { get; set; } = false;
        public bool isSelection2Multiple { get; set; } = false;
    }

    public class QuestionDate
    {
        public DateTime JSDATE { get; set; }
        public string WNO { get; set; } = "";
    }

    public class QuestionAnswer
    {
        #region 속성

        public string WNO { get; set; } = "";
        public string CNO { get; set; } = "";
        public string Question {get;set;} = "";

        public string QuestionPKID { get; set; }
        public int QuestionIndex { get; set; }
        /// <summary>
        /// Nullable, unlike QuestionBundle.ParentQuestionIndex, so an answer can carry no parent
        /// index at all instead of 0.
        /// </summary>
        public int? ParentQuestionIndex { get; set; }

        public List<string> Answers { get; set; } = new List<string>();

        public string Answers_JSON { set {

                try
                {
                    if (string.IsNullOrEmpty(value))
                        Answers = new List<string>();
                    else
                        Answers = @JsonConvert.DeserializeObject<List<string>>(value);
                }
                catch
                {
                    Answers = new List<string>();
                }
            } }

        public string Symptom { get; set; } = "";

        #endregion
    }

    public class QuestionBundle
    {
        public string PKID { get; set; } = "";

        public QuestionType QuestionType { get; set; } = QuestionType.Default;

        public string Question { get; set; } = "";

        /// <summary>
        /// New bundles start at index 1, so the default ParentQuestionIndex of 0 matches no bundle
        /// built with defaults.
        /// </summary>
        public int QuestionIndex { get; set; } = 1;

        public List<string> Selections { get; set; } = new List<string>();
        public bool Multi { get; set; } = false;

        public string Selections_JSON
        {
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                        Selections = new List<string>();
                    else
                        Selections = @JsonConvert.DeserializeObject<List<string>>(value);
                }
                catch
                {
                    Selections = new List<string>();
                }
            }
        }

        public List<string> Result { get; set; } = new List<string>();

        /// <summary>
        /// 원본 문항의 CNO로 셋팅
        /// </summary>
        public string ParentChoice { get; set; } = "";
        /// <summary>
        /// 원본 문항의 QuestionIndex
        /// </summary>
        public int ParentQuestionIndex { get; set; } = 0;

        /// <summary>
        /// Typed as object, so any kind of child item can be stored here and callers must cast when
        /// they read it.
        /// </summary>
        public List<object> Childs { get; set; } = new List<object>();
    }
}
