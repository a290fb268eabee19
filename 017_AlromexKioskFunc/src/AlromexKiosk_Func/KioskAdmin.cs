/*
 * Serves kiosk administration and screen data from stored settings. It checks the module
 * configuration, returns device, home and per-room settings, pairs a device ID with a kiosk ID,
 * and stores and reads back questionnaire answers. Every method is static and shares static
 * services resolved from KernelFactory, plus cached values such as _setting and _questionnaireList
 * that later calls overwrite. Most lookups report failure through an IResponse's Result flag and
 * Error, while the questionnaire save and viewer methods log and rethrow. GetQuestionnaires and
 * GetJinryosils fill the questionnaire caches that GetQuestionnaire serialises, so that method
 * only has data after one of them has run.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelneZa.DI;
using PelneZa.Service.Base;
using PelneZa.Workflow.Base;
using AlromexKiosk_Manager_Common.Constant;
using AlromexKiosk_Manager_Common.CommonType;
using AlromexKiosk_Manager_Common.Log;
using AlromexKiosk_Manager_Common.Util;
using TorreLio.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace CysaLio
{
    public class KioskAdmin
    {
        /// <summary>
        /// Holds the settings loaded by whichever method ran last. GetDevice, PassWordCheck,
        /// GetMain, GetQuestionnaires and GetJinryosils each reload and overwrite it, so no method
        /// relies on a value left by an earlier call.
        /// </summary>
        private static Setting _setting;
        private static IResponse _response = new IResponse();
        /// <summary>
        /// Services are resolved once when the type initialises. The non-readonly
        /// _homeSettingService and _homeSettingInfoService are resolved again inside GetHomeList
        /// and GetHomeSettingInfo, and later calls use whichever instance is currently stored.
        /// </summary>
        private static readonly ISettingService _settingService = KernelFactory.GetInstance<ISettingService>();
        private static readonly IJinryosilInfoService _jinryosilinfoService = KernelFactory.GetInstance<IJinryosilInfoService>();
        private static IHomeSettingService _homeSettingService = KernelFactory.GetInstance<IHomeSettingService>();
        private static HomeSetting _home;
        private static List<HomeSetting> _homeList;

        private static IHomeSettingInfoService _homeSettingInfoService = KernelFactory.GetInstance<IHomeSettingInfoService>();

        /// <summary>
        /// Filled by GetQuestionnaires and GetJinryosils and read by GetQuestionnaire. Until one of
        /// those has run, the list is null and GetQuestionnaire returns the JSON text null.
        /// </summary>
        private static List<Questionnaire> _questionnaireList;
        private static List<QuestionBundle> _questionList;

        private static readonly IQuestionnaireService _questionnaireService = KernelFactory.GetInstance<IQuestionnaireService>();
        private static readonly IQuestionBundleService _questionService = KernelFactory.GetInstance<IQuestionBundleService>();
        private static readonly IQuestionAnswerService _questionAnswerService = KernelFactory.GetInstance<IQuestionAnswerService>();
        private static readonly IModuleSettingWorkflow _moduleSettingWorkflow = KernelFactory.GetInstance<IModuleSettingWorkflow>();
        private static List<JinryosilInfo> _jinryosilinfoList;
        private static HomeSettingInfo _homeSettingInfo;

        #region "Admin"

        /// <summary>
        /// Runs the module setting tool and turns its outcome into a pass/fail flag. The six listed
        /// result types give true. Any other value reaches the default branch, whose
        /// ArgumentOutOfRangeException is caught, logged and turned into false. Any exception
        /// thrown by ExecuteTool itself gets the same handling.
        /// </summary>
        public static bool KioskAdminBaseSetting()
        {
            try
            {
                switch (_moduleSettingWorkflow.ExecuteTool())
                {
                    case ToolExecutionResultTypes.Changed:
                    case ToolExecutionResultTypes.ChangedWithEmptyModuleConfiguration:
                    case ToolExecutionResultTypes.Valid:
                    case ToolExecutionResultTypes.AvailableInActiveModules:
                    case ToolExecutionResultTypes.NewInstall:
                    case ToolExecutionResultTypes.PatientClassificationLoadError:
                        return true;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception message)
            {

                LogService.Instance.Error(message);
                return false;
            }
        }
        /// <summary>
        /// Reduced device data sent to the kiosk home screen. GetMain fills it with only the voice
        /// flag from settings, instead of passing the whole stored device settings as GetDevice
        /// does.
        /// </summary>
        public class Device
        {
            public bool IsVoiceUse { get; set; } = true;
        }

        /// <summary>
        /// Returns the stored device settings. When GetSetting returns null, the thrown exception
        /// is caught, so the caller gets Result false with Error set rather than an exception.
        /// </summary>
        public static IResponse GetDevice()
        {
            IResponse _response = new IResponse();
            try
            {
                _setting = _settingService.GetSetting();



                if (_setting != null)
                {
                    _response.Device = _setting.Device;

                    _response.Result = true;
                }
                else
                {
                    throw new Exception("NOT Exists Device");
                }


                return _response;
            }
            catch (Exception ex)
            {
                _response.Error = ex;
                _response.Result = false;

                return _response;
            }
        }

        public static IResponse GetHomeList()
        {
            IResponse _response = new IResponse();
            try
            {
                _homeSettingService = KernelFactory.GetInstance<IHomeSettingService>();
                // Home settings are ordered by KioskID descending. If GetHomeSettings returns
                // null, OrderByDescending throws, and the catch below returns Result false.
                _homeList = _homeSettingService.GetHomeSettings().OrderByDescending(x => x.KioskID).ToList();


                if (_homeList != null)
                {
                    _response.HomeList = _homeList;
                    _response.Result = true;

                    return _response;
                }
                else
                {
                    throw new Exception("NOT Exists HomeList");
                }
            }
            catch (Exception ex)
            {
                _response.Error = ex;
                _response.Result = false;

                return _response;
            }
        }

        public static string GetQuestionnaire()
        {
            return JsonConvert.SerializeObject(_questionnaireList);
        }

        /// <summary>
        /// True only when the stored Device.PassWord equals the value GlobalUtil.EncryptSHA512
        /// returns for the given text. Settings are reloaded on every check. Nothing is caught
        /// here, so a failure inside GetSetting reaches the caller.
        /// </summary>
        public static bool PassWordCheck(string password)
        {
            _setting = _settingService.GetSetting();
            return _setting.Device.PassWord == GlobalUtil.EncryptSHA512(password);
        }

        /// <summary>
        /// Looks up the home setting info recorded for a device and returns it as JSON, or "" when
        /// none exists. Only the empty string is rejected up front; a null deviceID passes that
        /// check and goes to the service. The thrown exception is not caught here.
        /// </summary>
        public static string GetHomeSettingInfo(string deviceID)
        {
            if (deviceID == "")
            {
                throw new Exception("KioskID Error");
            }
            _homeSettingInfoService = KernelFactory.GetInstance<IHomeSettingInfoService>();
            _homeSettingInfo = _homeSettingInfoService.GetHomeSettingInfo(deviceID);
            if (_homeSettingInfo != null)
            {
                return JsonConvert.SerializeObject(_homeSettingInfo);
            }
            
            return "";
        }
        #endregion

        #region "ホーム"

        /// <summary>
        /// Builds the home screen data for one kiosk: its home setting, the voice flag, reception
        /// settings and payment settings. An unknown kioskId is thrown, caught, logged and returned
        /// as Result false.
        /// </summary>
        public static IResponse GetMain(string kioskId)
        {
            IResponse _response = new IResponse();
            try
            {
                _setting = _settingService.GetSetting();
                HomeSetting _home = _homeSettingService.GetHomeSetting(kioskId);
                if (_home != null)
                {
                    var device = new Device
                    {
                        IsVoiceUse = _setting.Device.IsVoiceUse,
                    };
                    _response.Home = _home;
                    _response.Device = device;
                    _response.Reception = _setting.Reception;
                    _response.Payment = _setting.Payment;
                    // Keeps the document flag and list consistent. When insurance documents are
                    // off, the document type list is emptied. When they are on but no types exist,
                    // the flag is switched off. For example, flag true with zero types ends as
                    // flag false.
                    if (!_setting.Payment.IsInsuranceDocumentUse)
                    {
                        _setting.Payment.DocumentTypes.Clear();
                    }
                    else if (_setting.Payment.IsInsuranceDocumentUse && _setting.Payment.DocumentTypes.Count == 0)
                    {
                        _setting.Payment.IsInsuranceDocumentUse = false;
                    }
                    

                    _response.Result = true;
                }
                else
                {
                    throw new Exception("KioskId IS NOT Find");
                }
                return _response;
            }
            catch (Exception ex)
            {
                _response.Error = ex;
                _response.Result = false;
                LogService.Instance.Error(ex);
                return _response;
            }
        }
        #endregion

        #region "問診票"

        /// <summary>
        /// Shape returned to the answer viewer. It holds the symptom text found among the stored
        /// answers and one anonymous entry per root question, each with its children.
        /// </summary>
        public class QuestionnaireViewerData
        {
            public string Symptom { get; set; } = "";
            public List<object> QuestionAnswerList = new List<object>();
        }


        /// <summary>
        /// Pairs a device with a kiosk after confirming the KioskID exists among the home settings.
        /// The pair is handed to MergeHomeSettingInfoService. An unknown KioskID, or any service
        /// failure, is logged and reported as false.
        /// </summary>
        public static bool SetHomeSettingInfo(string DeviceID, string KioskID)
        {
            try
            {
                _homeList = _homeSettingService.GetHomeSettings();
                var setting =_homeList.Find((x => x.KioskID == KioskID));
                if(setting == null)
                {
                    throw new Exception("KioskID Error");
                }
                var homeSettingInfo = new HomeSettingInfo();
                homeSettingInfo.DeviceID = DeviceID;
                homeSettingInfo.KioskID = KioskID;
                _homeSettingInfoService.MergeHomeSettingInfoService(homeSettingInfo);

                return true;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex);
                
                
                return false;
            }
        }

        /// <summary>
        /// Parses the answer JSON sent by the kiosk and stores one record per answered question.
        /// Each array item carries a QuestionBundle object with Question, QuestionIndex, PKID, a
        /// Result array and an optional Childs array. All records are built before any is inserted,
        /// so a parse error or a missing answer stores nothing.
        /// </summary>
        public static bool SetQuestionnaire(string WNO, string CNO, string result, string Symptom = "")
        {
            try
            {
                var questionAnswers = new List<QuestionAnswer>();
                var resultQuestions = JArray.Parse(result);
                QuestionAnswer questionAnswer;
                string Question = "";
                string ParentChoice = "";
                string _QuestionPKID = "";
                int parentIndex = 0;
                int Index = 0;
                foreach (var resultItem in resultQuestions)
                {
                    var Answers = new List<string>();
                    var parent = resultItem["QuestionBundle"];
                    Question = parent.Value<string>("Question");
                    Index = parent.Value<int>("QuestionIndex");
                    _QuestionPKID = parent.Value<string>("PKID");
                    // A root question with an empty Result array aborts the whole save with
                    // "Answer Is Not Found".
                    if (parent["Result"].Count() == 0)
                    {
                        throw new Exception("Answer Is Not Found");
                    }
                    foreach (var answer in parent["Result"])
                    {
                        JValue str = (JValue)answer;
                        Answers.Add(str.ToString());
                        ParentChoice = str.ToString();
                    }
                    // The Symptom text is attached only to root records. Child records are built
                    // without it and keep the default "".
                    questionAnswer = setQuestionAnswer(CNO, WNO, _QuestionPKID,
                         Question,
                         Index,
                         Answers,
                         null,
                         Symptom);
                    questionAnswers.Add(questionAnswer);
                    if (parent["Childs"] != null)
                    {
                        // Childs is re-read as a JSON array from its string form, so it must hold
                        // an array. Every child record is stored with the parent's PKID in
                        // _QuestionPKID. GetQuestionnaireViewerData relies on that shared PKID to
                        // regroup children under their root.
                        var childs = JArray.Parse(parent["Childs"].ToString());
                        foreach (var child in childs)
                        {
                            // A child is kept when its ParentChoice matches one of the parent's
                            // answers, or when it is QuestionType "2" with no ParentChoice. For
                            // example, with parent Result ["A"], children with ParentChoice "A"
                            // and "B" give only the first. A child whose own Result is empty is
                            // skipped.
                            if (parent["Result"].Any(a => a.ToString() == child.Value<string>("ParentChoice")) || (child.Value<string>("QuestionType") == "2" && child.Value<string>("ParentChoice") == ""))//入力欄の場合
                            {
                                Answers = GetAnswer(child["Result"]);
                                if (Answers.Count() > 0)
                                {
                                    Question = child.Value<string>("Question");
                                    Index = child.Value<int>("QuestionIndex");
                                    parentIndex = child.Value<int>("ParentQuestionIndex");

                                    questionAnswer = setQuestionAnswer(CNO, WNO, _QuestionPKID, Question, Index, Answers, parentIndex);
                                    questionAnswers.Add(questionAnswer);
                                }
                            }
                        }

                    }

                }
                // Records are inserted one at a time. A negative return from the service stops the
                // loop with an exception, and records inserted before that point are not removed
                // here.
                foreach (var q in questionAnswers)
                {
                    if (_questionAnswerService.InsertQuestionnaireAnswer(q) < 0)
                    {
                        throw new Exception("Answer Is Not Saved");
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the answer dates stored for a WNO and CNO pair. Failures are logged and rethrown
        /// to the caller.
        /// </summary>
        public static List<QuestionDate> GetQuestionnaireViewerDates(string WNO, string CNO){

            try
            {
                return _questionAnswerService.GetJSDATEs(WNO, CNO);

            }

            catch (Exception ex)
            {
                LogService.Instance.Error(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Rebuilds stored answers for one JSDATE into root questions with nested children. Records
        /// with QuestionIndex 1 are roots; all others are treated as children and matched to a root
        /// by QuestionPKID. A blank JSDATE is rejected, and every exception is logged and rethrown.
        /// </summary>
        public static QuestionnaireViewerData GetQuestionnaireViewerData(string WNO, string CNO, string JSDATE = "")
        {
            QuestionnaireViewerData questionnaireViewerData = new QuestionnaireViewerData();
            try
            {
                if (string.IsNullOrWhiteSpace(JSDATE))
                {

                    throw new Exception("JSDATE IS EMPTY");

                }


                var filteredQuestionAnswerList = new List<object>();


                var tmp = _questionAnswerService.GetQuestionnaireAnswers(WNO, CNO, JSDATE);

                var RootList = tmp.FindAll((x => x.QuestionIndex == 1));
                var ChildList = tmp.FindAll((x => x.QuestionIndex != 1));

                // With no stored answers, the result keeps an empty Symptom and an empty list.
                if (tmp.Count == 0)
                {
                    return questionnaireViewerData;
                }

                // Symptom is taken from the first record whose Symptom is not "". That is normally
                // a root record, since SetQuestionnaire gives children an empty Symptom.
                if (tmp.Find((x => x.Symptom != "")) != null)
                {

                    questionnaireViewerData.Symptom = tmp.Find((x => x.Symptom != "")).Symptom;
                }


                foreach (var questionAnswer in RootList)
                {
                    // Children are ordered by QuestionIndex and reduced to question text and
                    // answers. The query is deferred and stays unevaluated inside the anonymous
                    // entry until the result is enumerated, for example when it is serialised.
                    var child = ChildList.FindAll((x => x.QuestionPKID == questionAnswer.QuestionPKID)).OrderBy(x => x.QuestionIndex).Select(x => new
                    {
                        Question = x.Question,
                        Answers = x.Answers
                    });


                    // Builds the viewer entry from the first root record with this PKID. That
                    // root's question and answers are combined with the child sequence built
                    // above.
                    var filterList = RootList.FindAll((x => x.QuestionPKID == questionAnswer.QuestionPKID)).Select(x => new
                    {
                        Question = x.Question,
                        Answers = x.Answers,
                        child = child
                    }).FirstOrDefault();


                    filteredQuestionAnswerList.Add(filterList);
                }

                questionnaireViewerData.QuestionAnswerList = filteredQuestionAnswerList;
                return questionnaireViewerData;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Builds one answer record from the given values. parentQuestionIndex stays null for root
        /// questions and holds the parent's QuestionIndex for children.
        /// </summary>
        private static QuestionAnswer setQuestionAnswer(string CNO, string WNO,string QuestionPKID, string Question, int QuestionIndex, List<string> Answers, int? parentQuestionIndex = null, string Symptom="")
        {

            return new QuestionAnswer { 
                CNO = CNO,
                WNO = WNO,
                QuestionPKID= QuestionPKID,
                Question= Question,
                QuestionIndex= QuestionIndex,
                Answers= Answers,
                ParentQuestionIndex= parentQuestionIndex,
                Symptom = Symptom
            };
        }

        /// <summary>
        /// Turns a JSON array of answers into strings. A missing token gives an empty list, which
        /// makes SetQuestionnaire skip that child.
        /// </summary>
        private static List<string> GetAnswer(JToken answerList)
        {
            var list = new List<string>();
            if(answerList == null)
            {
                return list;
            }
            foreach (var answer in answerList)
            {
                list.Add(answer.ToString());
            }
            return list;
        }
        #endregion

        /// <summary>
        /// Builds room data for the kiosk screen from the rooms the home setting marks as
        /// kiosk-used. Each room's questionnaire is returned pre-filled with one random root answer
        /// and the first selection of each child question. On failure only Error is set; Result
        /// keeps whatever value IResponse starts with.
        /// </summary>
        public static IResponse GetQuestionnaires(string kioskId)
        {
            IResponse response = new IResponse();
            try
            {
                // SetSubject is called before any SubjectList lookup in the loop below.
                Constants.SetSubject();
                HomeSetting _home = _homeSettingService.GetHomeSetting(kioskId);

                if (_home != null)
                {
                    List<JinryosilInfo> _jinryosilinfoList = _jinryosilinfoService.GetJinryosilInfo().ToList();
                    _questionnaireList = _questionnaireService.GetQuestionnaires();
                    _questionList = _questionService.GetQuestionBundles();
                    _setting = _settingService.GetSetting();

                    // Only home entries with isKioskUse true are processed. A room with no
                    // matching JinryosilInfo by PCID is left out of the response.
                    foreach (var jinryosil in _home.Jinryosils.FindAll(x => x.isKioskUse))
                    {
                        var info = _jinryosilinfoList.Find(x => x.PCID == jinryosil.PCID);
                        if (info != null)
                        {

                            // Unused categories are removed when categories are enabled. When
                            // categories are disabled, the whole list is emptied.
                            if (info.IsCategoryUse)
                            {
                                info.Categorys.RemoveAll(x => x.isUse == false);
                            }
                            else
                            {
                                info.Categorys.Clear();
                            }

                            if (!info.IsNoticeUse)
                            {
                                info.NoticeContent = "";
                            }

                            // When reception questionnaires are off, the questionnaire keys are
                            // cleared instead and no questionnaire is attached.
                            if (_setting.Reception.IsQuestionnaireUse)
                            {
                                List<string> result = new List<string>();
                                Random r = new Random();
                                foreach (string QuestionnaireKey in info.QuestionnaireKeys)
                                {
                                    var questionnaire = _questionnaireList.Find(x => x.PKID == QuestionnaireKey)?.DeepCopy();
                                    if (questionnaire != null)
                                    {
                                        // Bundles belonging to the questionnaire are matched by
                                        // its PKID and ordered by QuestionType, then
                                        // QuestionIndex. The root is the bundle with QuestionIndex
                                        // 1, and its direct children are bundles with
                                        // ParentQuestionIndex 1.
                                        List<QuestionBundle> QuestionBundles = _questionList.FindAll(x => x.PKID == questionnaire.PKID).OrderBy(x => x.QuestionType).ThenBy(x => x.QuestionIndex).ToList();

                                        var Root = QuestionBundles.Find(x => x.QuestionIndex == 1);
                                        var RootChilds = QuestionBundles.FindAll(x => x.ParentQuestionIndex == 1);

                                        if (Root != null)
                                        {
                                            Root.Childs.Clear();

                                            // Picks one root selection at random by skipping a
                                            // random count below the number of selections. With
                                            // three selections, r.Next(3) returns 0, 1 or 2, so
                                            // one of the three is kept. With none, r.Next(0)
                                            // returns 0 and the result is empty.
                                            result = Root.Selections.Skip(r.Next(Root.Selections.Count)).Take(1).ToList();
                                            Root.Result = result;
                                            foreach (var child in RootChilds.OrderBy((x) => x.QuestionType).ThenBy((x) => x.QuestionIndex))
                                            {
                                                // Each child gets its first selection as its answer,
                                                // or an empty list if it has none. The projection
                                                // below runs immediately through FirstOrDefault, so
                                                // every child captures its own list.
                                                result = child.Selections.Take(1).ToList();

                                                // Re-finds the bundle matching this child on all key
                                                // fields and projects it into an anonymous object
                                                // with the chosen Result. Only the first match is
                                                // added under the root.
                                                var filterList = QuestionBundles.FindAll((x) => x.PKID == child.PKID && x.QuestionType == child.QuestionType && x.QuestionIndex == child.QuestionIndex && x.ParentChoice == child.ParentChoice && x.ParentQuestionIndex == child.ParentQuestionIndex).Select((x) => new
                                                {
                                                    Question = x.Question,
                                                    ParentChoice = x.ParentChoice,
                                                    Multi = x.Multi,
                                                    QuestionType = x.QuestionType,
                                                    QuestionIndex = x.QuestionIndex,
                                                    Selections = x.Selections,
                                                    Result = result,
                                                    ParentQuestionIndex = x.ParentQuestionIndex
                                                }).FirstOrDefault();
                                                if (filterList != null)
                                                {
                                                    Root.Childs.Add(filterList);
                                                }
                                              
                                            }

                                            questionnaire.QuestionBundle = Root;
                                            if (questionnaire != null)
                                            {
                                                info.Questionnaire.Add(questionnaire);
                                            }
                                        }

                                    }
                                }
                            }
                            else
                            {
                                info.QuestionnaireKeys.Clear();
                            }
                            // A pause is kept only when PauseDay parses in the format yyyy/MM/dd
                            // HH:mm and lies after the current local time. An unparsable or past
                            // time turns the pause off and clears its reason. PauseDay itself is
                            // always blanked before the room is returned.
                            if (info.IsPauseUse)
                            {
                                if (DateTime.TryParseExact(info.PauseDay, "yyyy/MM/dd HH:mm", null, DateTimeStyles.None, out DateTime PouseDay) && PouseDay > DateTime.Now)
                                {
                                }
                                else
                                {
                                    info.IsPauseUse = false;
                                    info.PauseReason = "";
                                }

                            }
                            else
                            {
                                info.PauseReason = "";
                            }
                            info.PauseDay = "";
                            try
                            {
                                // Replaces the stored subject with its entry in
                                // Constants.SubjectList. Any failure in the lookup sets it to
                                // "00".
                                info.Subject = Constants.SubjectList[info.Subject];
                            }
                            catch
                            {
                                info.Subject = "00";
                            }

                            response.Jinryosils.Add(info);

                        }
                    }
                    response.Result = true;
                    return response;
                }
                else
                {
                    throw new Exception("KioskId IS NOT Find");
                }

            }
            catch (Exception ex)
            {
                response.Error = ex;
                return response;
            }

        }
        /// <summary>
        /// Returns every room whose JinryosilInfo has IsUse set, except rooms the home setting
        /// lists with isKioskUse false. For example, with home entries A (used) and B (not used)
        /// and infos A, B and C, rooms A and C are returned. Unlike GetQuestionnaires, the root has
        /// no answer filled in, and each child keeps its stored Result.
        /// </summary>
        public static IResponse GetJinryosils(string kioskId)
        {
            IResponse _response = new IResponse();
            try
            {
                Constants.SetSubject();
                HomeSetting _home = _homeSettingService.GetHomeSetting(kioskId);

                if (_home != null)
                {
                    List<JinryosilInfo> _jinryosilinfoList = _jinryosilinfoService.GetJinryosilInfo().Where(x => x.IsUse).ToList();
                    _questionnaireList = _questionnaireService.GetQuestionnaires();
                    _questionList = _questionService.GetQuestionBundles();
                    _setting = _settingService.GetSetting();
                    // A room missing from the home setting's list passes this filter, because All
                    // is true over an empty set of matching exclusions.
                    foreach (var jinryosil in _jinryosilinfoList.FindAll(a => _home.Jinryosils.FindAll(x => x.isKioskUse == false).All(x => x.PCID != a.PCID)))
                    {
                        if (jinryosil != null)
                        {
                            if (jinryosil.IsCategoryUse)
                            {
                                jinryosil.Categorys.RemoveAll(x => x.isUse == false);
                                // When categories are enabled, each remaining category's list is
                                // also sorted in ascending order.
                                foreach (var c in jinryosil.Categorys)
                                {
                                    c.CategoryList = c.CategoryList.OrderBy(x => x).ToList();
                                }
                            }
                            else
                            {
                                jinryosil.Categorys.Clear();
                            }
                            if (!jinryosil.IsNoticeUse)
                            {
                                jinryosil.NoticeContent = "";
                            }

                            if (_setting.Reception.IsQuestionnaireUse)
                            {
                                foreach (string QuestionnaireKey in jinryosil.QuestionnaireKeys)
                                {
                                    var questionnaire = _questionnaireList.Find(x => x.PKID == QuestionnaireKey)?.DeepCopy();
                                    if (questionnaire != null)
                                    {
                                        List<QuestionBundle> QuestionBundles = _questionList.FindAll(x => x.PKID == questionnaire.PKID).OrderBy(x => x.QuestionType).ThenBy(x => x.QuestionIndex).ToList();


                                        var Root = QuestionBundles.Find(x => x.QuestionIndex == 1);
                                        var RootChilds = QuestionBundles.FindAll(x => x.ParentQuestionIndex == 1);

                                        if (Root != null)
                                        {
                                            Root.Childs.Clear();
                                            // Direct children of the root are attached in
                                            // QuestionType, then QuestionIndex order, each
                                            // projected with its own stored Result.
                                            foreach (var child in RootChilds.OrderBy((x) => x.QuestionType).ThenBy((x) => x.QuestionIndex))
                                            {
                                                var filterList = QuestionBundles.FindAll((x) => x.PKID == child.PKID && x.QuestionType == child.QuestionType && x.QuestionIndex == child.QuestionIndex && x.ParentChoice == child.ParentChoice && x.ParentQuestionIndex == child.ParentQuestionIndex).Select((x) => new
                                                {
                                                    Question = x.Question,
                                                    ParentChoice = x.ParentChoice,
                                                    Multi = x.Multi,
                                                    QuestionType = x.QuestionType,
                                                    QuestionIndex = x.QuestionIndex,
                                                    Selections = x.Selections,
                                                    Result = x.Result,
                                                    ParentQuestionIndex = x.ParentQuestionIndex
                                                }).FirstOrDefault();
                                                if (filterList != null)
                                                {
                                                    Root.Childs.Add(filterList);
                                                }

                                            }

                                            questionnaire.QuestionBundle = Root;
                                            if (questionnaire != null)
                                            {
                                                jinryosil.Questionnaire.Add(questionnaire);
                                            }
                                        }

                                    }
                                }
                            }
                            else
                            {
                                jinryosil.QuestionnaireKeys.Clear();
                            }
                            // Applies the same pause rule as GetQuestionnaires: the pause stays
                            // only when PauseDay parses and is still in the future, and PauseDay
                            // is then blanked.
                            if (jinryosil.IsPauseUse)
                            {
                                if (DateTime.TryParseExact(jinryosil.PauseDay, "yyyy/MM/dd HH:mm", null, DateTimeStyles.None, out DateTime PouseDay) && PouseDay > DateTime.Now)
                                {
                                }
                                else
                                {
                                    jinryosil.IsPauseUse = false;
                                    jinryosil.PauseReason = "";
                                }
                            }
                            else
                            {
                                jinryosil.PauseReason = "";
                            }

                            jinryosil.PauseDay = "";
                            try
                            {
                                // Unknown subjects fall back to "00", the same as in
                                // GetQuestionnaires.
                                jinryosil.Subject = Constants.SubjectList[jinryosil.Subject];
                            }
                            catch
                            {
                                jinryosil.Subject = "00";
                            }

                            _response.Jinryosils.Add(jinryosil);
                        }
                    }
                    _response.Result = true;
                    return _response;
                }
                else
                {
                    throw new Exception("KioskId IS NOT Find");
                }

            }
            catch (Exception ex)
            {
                // Unlike GetQuestionnaires, a failure here also sets Result false.
                _response.Error = ex;
                _response.Result = false;
                return _response;
            }

        }

    }
}
