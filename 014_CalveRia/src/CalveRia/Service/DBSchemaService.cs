/*
 * Checks and upgrades the database schema, and runs two one-off repair jobs on card approval data.
 * Every schema step asks _sysColumnDao whether a table column exists before acting, so the checks
 * and updates can be run again without harm. DeleteDuplicateCardAppData and ReviseCardAppData each
 * keep their progress in an option row under room and user "FINALE". A job whose stored value
 * marks it as done or running is skipped. ReviseCardAppData first deactivates links and deletes
 * old approvals, then inserts the split approvals and links them. That order matters: the second
 * pass would otherwise delete its own inserts.
 */
using AutoMapper;
using Newtonsoft.Json;
using System;
using System.Linq;
using CalveRia.AutoMapperProfile;
using CalveRia.DI;
using CalveRia.Model;
using CalveRia.Service.Base;
using LanmeVia.CommonType;
using LanmeVia.Constant;
using LanmeVia.Log;
using LanmeVia.Util;
using NorveTix.Model;
using NorveTix.Repository;
using CydeDex.Factory;

namespace CalveRia.Service
{
    public class DBSchemaService : IDBSchemaService
    {
        /// <summary>
        /// The DAO and service dependencies are resolved from KernelFactory by field initializers,
        /// before the empty constructor body runs.
        /// </summary>
        private readonly ISysColumnDao _sysColumnDao = KernelFactory.GetInstance<ISysColumnDao>();
        private readonly IOptionService _optionService = KernelFactory.GetInstance<IOptionService>();
        private readonly ICardApprovalService _cardApprovalService = KernelFactory.GetInstance<ICardApprovalService>();
        private readonly IApprovalLinkService _approvalLinkService = KernelFactory.GetInstance<IApprovalLinkService>();
        private readonly IBillService _billService = KernelFactory.GetInstance<IBillService>();
        /// <summary>
        /// Used only in ReviseCardAppData, as the VanMode that an existing card approval must have
        /// before it is deleted.
        /// </summary>
        private readonly VanTypes _vanType = VanTypes.zalrarenTaxVan;
        /// <summary>
        /// This mapper knows only CardApprovalProfile. It turns a payment approval into the
        /// CardApproval row that ReviseCardAppData inserts.
        /// </summary>
        private readonly Mapper cMapper = new Mapper(new MapperConfiguration(cfg =>
        {
            cfg.AddProfile<CardApprovalProfile>();
        }));


        public DBSchemaService()
        {
        }

        #region private - Create
        /// <summary>
        /// Builds a new active link from a bill number, year and card approval rno, with fixed
        /// ADMOPD, PAYMETHOD and issuer values. ISSUEDATE and ISSUETIME are left unset here.
        /// ReviseCardAppData calls it only when no link exists yet for that rno, bno and year.
        /// </summary>
        private ApprovalLink CreateApprovalLink(int bno, int attachedYear, int rno)
        {
            ApprovalLink item = new ApprovalLink
            {
                ADMOPD = 1
                ,
                BNO = bno
                ,
                PAYMETHOD = 9
                ,
                ATTACHEDYEAR = attachedYear
                ,
                RNO = rno
                ,
                ISSUEUSERID = "KIOSK"
                ,
                ACTIVE = 1
            };
            return item;
        }

        #endregion


        #region Check SQL

        /// <summary>
        /// 과세 항목의 데이터 구조 유무
        /// </summary>
        /// <returns></returns>
        public bool TaxableItemSchemaExists()
        {
            // The operating year selects the year-suffixed tables checked at the end, such as
            // TSUNABO, CHOICEETC_SUNABO, CASHRECEIPT and CARDAPP followed by the year. Only the
            // current year's tables are tested.
            var year = GlobalUtil.GetOperatingDatetime().Year;
            // Each check is a separate lookup, and an empty result means the column is missing.
            // Because && short-circuits, the first missing column stops the chain and returns
            // false. True requires every listed column in every listed table.
            return _sysColumnDao.GetSysColumns("BILLO", "TAXJINRYOBI").Any() &&
                _sysColumnDao.GetSysColumns("BILLO", "PREPROCTAXPRI").Any() &&
                _sysColumnDao.GetSysColumns("BILLO", "TAXDCPRICE").Any() &&
                _sysColumnDao.GetSysColumns("BILLO", "RECVTAXAMOUNT").Any() &&
                _sysColumnDao.GetSysColumns("BILLO", "CUTTAXPRICE").Any() &&
                _sysColumnDao.GetSysColumns("BILLO", "SNADDTAXPRI").Any() &&
                _sysColumnDao.GetSysColumns("UNCOLLECTEDBILL", "TAXGUBUN").Any() &&
                _sysColumnDao.GetSysColumns("DISCOUNTO", "ISTAX").Any() &&
                _sysColumnDao.GetSysColumns("PATIENT1", "ADMISSIVECHANNEL").Any() &&
                _sysColumnDao.GetSysColumns("PATIENT1", "RECOMMENDER").Any() &&
                _sysColumnDao.GetSysColumns("SCHED", "DURATIONTIME").Any() &&
                _sysColumnDao.GetSysColumns("SCHED", "RSVSPACE").Any() &&
                _sysColumnDao.GetSysColumns("SCHED", "CONSULTANT").Any() &&
                _sysColumnDao.GetSysColumns("SCHED", "RSVKIND").Any() &&
                _sysColumnDao.GetSysColumns("SMSLIB", "PGTYPE").Any() &&
                _sysColumnDao.GetSysColumns("SMSLIB", "SMSOPTION").Any() &&
                _sysColumnDao.GetSysColumns("SMSCODE", "PGTYPE").Any() &&
                _sysColumnDao.GetSysColumns("SMSCODE", "SMSOPTION").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGALLO", "TOTALPRICE").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGALLO", "TAXCOST").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGALLO", "TAXCARDAMOUNT").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGALLO", "TAXCASHAMOUNT").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGALLO", "TAXBANKAMOUNT").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGALLO", "SNADDTAXPRI").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGDOCTORO", "TOTALPRICE").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGDOCTORO", "TAXCOST").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGDOCTORO", "TAXCARDAMOUNT").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGDOCTORO", "TAXCASHAMOUNT").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGDOCTORO", "TAXBANKAMOUNT").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGDOCTORO", "SNADDTAXPRI").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGPCO", "TOTALPRICE").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGPCO", "TAXCOST").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGPCO", "TAXCARDAMOUNT").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGPCO", "TAXCASHAMOUNT").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGPCO", "TAXBANKAMOUNT").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGPCO", "SNADDTAXPRI").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGSUBJECTO", "TOTALPRICE").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGSUBJECTO", "TAXCOST").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGSUBJECTO", "TAXCARDAMOUNT").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGSUBJECTO", "TAXCASHAMOUNT").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGSUBJECTO", "TAXBANKAMOUNT").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGSUBJECTO", "SNADDTAXPRI").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGCASHIERO", "TOTALPRICE").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGCASHIERO", "TAXCOST").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGCASHIERO", "TAXCARDAMOUNT").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGCASHIERO", "TAXCASHAMOUNT").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGCASHIERO", "TAXBANKAMOUNT").Any() &&
                _sysColumnDao.GetSysColumns("CLOSINGCASHIERO", "SNADDTAXPRI").Any() &&
                _sysColumnDao.GetSysColumns($"TSUNABO{year}", "TAXJINRYOBI").Any() &&
                _sysColumnDao.GetSysColumns($"TSUNABO{year}", "ALRDRCPTTAX").Any() &&
                _sysColumnDao.GetSysColumns($"TSUNABO{year}", "DISCOUNTPRITAX").Any() &&
                _sysColumnDao.GetSysColumns($"TSUNABO{year}", "RECVMONEYTAX").Any() &&
                _sysColumnDao.GetSysColumns($"TSUNABO{year}", "CUTPRICETAX").Any() &&
                _sysColumnDao.GetSysColumns($"TSUNABO{year}", "RCVBLTAX").Any() &&
                _sysColumnDao.GetSysColumns($"TSUNABO{year}", "REFNDPRITAX").Any() &&
                _sysColumnDao.GetSysColumns($"TSUNABO{year}", "SNADDTAXPRI").Any() &&
                _sysColumnDao.GetSysColumns($"CHOICEETC_SUNABO{year}", "E_TAXJINRYOBI").Any() &&
                _sysColumnDao.GetSysColumns($"CASHRECEIPT{year}", "ISTAX").Any() &&
                _sysColumnDao.GetSysColumns($"CARDAPP{year}", "ISTAX").Any();
        }

        #endregion


        #region Update SQL
        /// <summary>
        /// Each step tests for its target first, so a second run changes nothing. The steps do not
        /// depend on each other. Any exception from the DAO is not caught here, so it escapes to
        /// the caller and the later steps are skipped.
        /// </summary>
        public void DBScriptUpdate()
        {
            #region Added ZALRARENRECEIPT KIOSKDATAKEY Column

            // Adds the KIOSKDATAKEY column only when the lookup returns no rows for that table.
            if (!_sysColumnDao.GetSysColumns("ZALRARENRECEIPT", "KIOSKDATAKEY").Any())
            {
                _sysColumnDao.AddKioskDatakeyColumn("ZALRARENRECEIPT");
            }

            #endregion


            #region Added ZALRARENRSV KIOSKDATAKEY Column

            if (!_sysColumnDao.GetSysColumns("ZALRARENRSV", "KIOSKDATAKEY").Any())
            {
                _sysColumnDao.AddKioskDatakeyColumn("ZALRARENRSV");
            }

            #endregion


            #region Added CardPayment Table
            // The table's existence is probed through its Id column. A null result means the table
            // is absent and gets created.
            var cardPaymentColumn = _sysColumnDao.GetSysColumns("CardPayment", "Id").FirstOrDefault();
            if (cardPaymentColumn == null)
            {
                _sysColumnDao.CreateCardPaymentTable();
            }

            #endregion

            #region Alter CARDAPPXXXX ISTAX Nullable

            // Only the current operating year's CARDAPP table is altered; other years' tables are
            // left as they are. If that table or its ISSTAX column is missing, the result is null
            // and the block is skipped.
            var cardAppColumn = _sysColumnDao.GetSysColumns($"CARDAPP{GlobalUtil.GetOperatingDatetime().Year}", "ISTAX").FirstOrDefault();
            // The nulls flag is compared to "Y" ignoring case. Any other value, such as "N",
            // triggers the alter. The column's own name, type and default are passed back, so only
            // the true argument differs from the current definition.
            if (cardAppColumn != null && string.Compare(cardAppColumn.nulls, "Y", true) != 0)
            {
                _sysColumnDao.AlterColumn(
                    cardAppColumn.tname,
                    cardAppColumn.cname,
                    cardAppColumn.coltype,
                    true,
                    cardAppColumn.default_value);
            }

            #endregion


            #region Add ZALRARENRSV RSVTYPE Column

            // Adds RSVTYPE as TINYINT, passing true and an empty default string, only when the
            // column is absent.
            if (!_sysColumnDao.GetSysColumns("ZALRARENRSV", "RSVTYPE").Any())
            {
                _sysColumnDao.AddColumn(
                    "ZALRARENRSV",
                    "RSVTYPE",
                    "TINYINT",
                    true,
                    "");
            }
            #endregion
        }

        #endregion

        #region Create
        /// <summary>
        /// The status decides whether _optionService.SaveOption inserts a new option row or updates
        /// an existing one. Both repair jobs build their progress rows here.
        /// </summary>
        private Option CreateFOption(string room, string user, string sect, string value, ItemStatus status)
        {
            Option item = new Option()
            {
                Room = room,
                User = user,
                Sect = sect,
                Value = value,
                Status = status,
            };
            return item;
        }

        #endregion


        /// <summary>
        /// The option value works as a state marker. "Progressing" is written before any SQL runs,
        /// and "Completion" or "Progressing" makes later calls skip. The failure values ("Step1 has
        /// failed", "Step2 has failed", "Exception") are not in the skip list, so the next call
        /// retries. If the process stops after "Progressing" is written, the job is not retried
        /// automatically.
        /// </summary>
        public void DeleteDuplicateCardAppData()
        {
            // Declared outside the try so the catch block can still record "Exception" with the
            // correct insert or update status.
            Option option = null;


            try
            {
                LogService.Instance.Info("========== DeleteDuplicateCardAppData 시작 ==========");

                option = _optionService.GetOption("FINALE", "FINALE", "DELETE DUPLICATE CARDAPP DATA");
                if (option != null && (option.Value == "Completion" || option.Value == "Progressing"))
                {
                    LogService.Instance.Info($"DeleteDuplicateCardAppData 건너띄움: {(option.Value == "Completion" ? "완료된 작업" : "실행 중")}");
                }
                else
                {
                    // Passing by ref replaces option with the saved object. Later saves in this
                    // run therefore use UPDATE. Example: on a first run option is null, so
                    // "Progressing" is inserted; "Completion" is then saved as an update.
                    SaveOption(ref option, "Progressing");

                    // Step1 must succeed before Step2. Step1 moves APPROVALLINK rows onto the
                    // matching CARDAPP row that has a CardPayment, and Step2 then deletes the
                    // matching rows that have none. Running Step2 alone would leave links pointing
                    // at deleted rows. Any return value other than the QueryError constant counts
                    // as success.
                    if (QueryFactory.ExecuteTransaction(GetStep1Query()) != Constants.Numbers.Errors.QueryError)
                    {
                        if (QueryFactory.ExecuteTransaction(GetStep2Query()) != Constants.Numbers.Errors.QueryError)
                        {
                            SaveOption(ref option, "Completion");
                            LogService.Instance.Info($"DeleteDuplicateCardAppData 성공");
                        }
                        else
                        {
                            SaveOption(ref option, "Step2 has failed");
                            LogService.Instance.Info("DeleteDuplicateCardAppData 실패: Step2 has failed");
                        }
                    }
                    else
                    {
                        SaveOption(ref option, "Step1 has failed");
                        LogService.Instance.Info("DeleteDuplicateCardAppData 실패: Step1 has failed");
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.Instance.Error($"[{nameof(DeleteDuplicateCardAppData)}]:{ex.Message}");
                // If GetOption itself threw, option is still null here, so SaveOption inserts the
                // "Exception" row instead of updating.
                SaveOption(ref option, "Exception");
            }
            finally
            {
                LogService.Instance.Info("========== DeleteDuplicateCardAppData 종료 ==========");
            }
        }



        #region private DeleteDuplicateCardAppData
        /// <summary>
        /// Errors here are logged and swallowed, so a failed status write never aborts the job.
        /// option is reassigned before the save call, so the caller's reference changes even when
        /// the save throws.
        /// </summary>
        private void SaveOption(ref Option option, string msg)
        {
            try
            {
                var status = (option == null) ? ItemStatus.INSERT : ItemStatus.UPDATE;
                option = CreateFOption("FINALE", "FINALE", "DELETE DUPLICATE CARDAPP DATA", msg, status);
                _optionService.SaveOption(option);
            }
            catch (Exception ex)
            {
                LogService.Instance.Error($"[{nameof(SaveOption)}] Error:{ex.Message}");
            }
        }

        /// <summary>
        /// Pairs each CARDAPP row referenced by APPROVALLINK with each CARDAPP row referenced by
        /// CardPayment. A pair matches when the rows agree on card number, amount, approval date
        /// and time, auth number, card company, VANMODE and YOYANGNUM. The link's RNO is then set
        /// to the payment row's RNO. Only rows inside the fixed date filter and the fixed VANMODE
        /// value take part.
        /// </summary>
        private string GetStep1Query()
        {
            return
@"
UPDATE APPROVALLINK 
SET RNO = RNO_SOURCE.PAYMENT_RNO
FROM 
    APPROVALLINK
    INNER JOIN
    (
        SELECT 
            CA_LINK.RNO AS LINK_RNO
            , CA_PAYMENT.RNO AS PAYMENT_RNO
        FROM
			(
				SELECT 
					A.CNO, A.APCARDAMT, A.APPDATE, A.APPTIME, A.APAUTHNUM, A.CARDCOMP, A.VANMODE, A.YOYANGNUM, A.RNO
				FROM
					CARDAPP2022 A               
					INNER JOIN
					APPROVALLINK B 
						ON A.RNO = B.RNO
                WHERE 1=1
                    AND A.APPDATE >= '2022-09-06'
                    AND A.VANMODE = 9998
			) 
			CA_LINK
			INNER JOIN
			(
				SELECT 
					A.CNO, A.APCARDAMT, A.APPDATE, A.APPTIME, A.APAUTHNUM, A.CARDCOMP, A.VANMODE, A.YOYANGNUM, A.RNO
				FROM
					CARDAPP2022 A
					INNER JOIN
					CardPayment B
						ON A.RNO = B.RNO
                WHERE 1=1
                    AND A.APPDATE >= '2022-09-06'
                    AND A.VANMODE = 9998
			) 
			CA_PAYMENT
				ON 1=1
				AND CA_LINK.CNO 		= CA_PAYMENT.CNO
				AND CA_LINK.APCARDAMT 	= CA_PAYMENT.APCARDAMT
				AND CA_LINK.APPDATE 	= CA_PAYMENT.APPDATE
				AND CA_LINK.APPTIME 	= CA_PAYMENT.APPTIME
				AND CA_LINK.APAUTHNUM 	= CA_PAYMENT.APAUTHNUM
				AND CA_LINK.CARDCOMP 	= CA_PAYMENT.CARDCOMP
				AND CA_LINK.VANMODE 	= CA_PAYMENT.VANMODE
                AND CA_LINK.YOYANGNUM 	= CA_PAYMENT.YOYANGNUM
    ) 
	RNO_SOURCE
		ON RNO = RNO_SOURCE.LINK_RNO
WHERE ISSUEDATE >= '2022-09-06'
;
";
        }

        /// <summary>
        /// Finds groups of CARDAPP rows that share all eight matching columns and have more than
        /// one member. It lists every row in those groups and deletes the rows with no CardPayment
        /// entry. Example: three identical rows where one has a CardPayment, so the other two are
        /// deleted.
        /// </summary>
        private string GetStep2Query()
        {
            return
@"
DELETE CARDAPP2022 ORG
FROM
	(
		SELECT 
			CA.RNO
		FROM
		(
			SELECT CNO, APCARDAMT, APPDATE, APPTIME, APAUTHNUM, CARDCOMP, VANMODE, YOYANGNUM
			FROM CARDAPP2022
            WHERE 1=1
                AND APPDATE >= '2022-09-06'
                AND VANMODE = 9998
			GROUP BY CNO, APCARDAMT, APPDATE, APPTIME, APAUTHNUM, CARDCOMP, VANMODE, YOYANGNUM
			HAVING COUNT(*) > 1
		)
		DUP_GROUP
		INNER JOIN
		CARDAPP2022 CA 
			ON 1=1
			AND DUP_GROUP.CNO 		= CA.CNO
			AND DUP_GROUP.APCARDAMT = CA.APCARDAMT
			AND DUP_GROUP.APPDATE 	= CA.APPDATE
			AND DUP_GROUP.APPTIME 	= CA.APPTIME
			AND DUP_GROUP.APAUTHNUM = CA.APAUTHNUM
			AND DUP_GROUP.CARDCOMP 	= CA.CARDCOMP
			AND DUP_GROUP.VANMODE 	= CA.VANMODE
            AND DUP_GROUP.YOYANGNUM = CA.YOYANGNUM
	) 
	DUP_EACH
	LEFT OUTER JOIN
	CardPayment PAYMENT
		ON DUP_EACH.RNO = PAYMENT.RNO
WHERE 1=1
	AND PAYMENT.RNO IS NULL
	AND DUP_EACH.RNO = ORG.RNO
;
";
        }
        #endregion

        /// <summary>
        /// 기간 내 일부 결제 건에 대해 기존 카드 승인 정보를 삭제하고 ApprovalLink를 비활성화한 뒤,
        /// 금액을 TAXFREEAMOUNT, TAXABLEAMOUNT로 분리하여 카드 정보 추가,
        /// ApprovalLink에 카드 정보를 매핑
        /// </summary>
        public void ReviseCardAppData()
        {
            // Runs only while the option is absent or holds "0", which is Convert.ToInt32(false)
            // as text. On success "1" is stored, so later calls skip the job.
            try
            {
                var option = _optionService.GetOption("FINALE", "FINALE", "REVISE CARDAPP DATA");
                if (option == null || option.Value.Equals(Convert.ToInt32(false).ToString()))
                {
                    LogService.Instance.Info($"========={nameof(ReviseCardAppData)} 시작: {DateTime.Now}===========");
                    // The revision window is fixed. Both the payment approvals and the existing
                    // card approvals are read for this same range.
                    var startDateString = "2022-05-27";
                    var endDateString = "2022-06-15";
                    var startDateTime = DateTime.Parse(startDateString);
                    var endDateTime = DateTime.Parse(endDateString);
                    // Only payment approvals whose VanMode matches the fixed van type are revised.
                    var paymentApprovals = this._cardApprovalService.GetZalrarenPaymentApprovals(startDateTime, endDateTime).Where(x => x.VanMode.Equals(VanTypes.zalrarenTaxVan)).ToList();
                    // With no matching payments, nothing is changed and no option is saved, so
                    // every later call repeats this lookup.
                    if (paymentApprovals.Any())
                    {
                        //일부 건에 대해 정확한 환자 정보가 들어가지 않아 삭제
                        //CardApprovals 삭제. approvalLink의 ACTIVE 0으로 변경
                        foreach (var cardPayment in paymentApprovals)
                        {
                            // Wno is converted with Convert.ToInt32, which throws on text that is
                            // not a whole number. The outer catch then stores "0", so the job is
                            // retried on the next call.
                            var bno = _billService.GetBno(cardPayment.HospitalNo,
                                cardPayment.CNO,
                                cardPayment.AttachedYear,
                                Convert.ToInt32(cardPayment.Wno)
                                );

                            // The existing link for this bill is deactivated and restamped rather
                            // than deleted. Date and time come from two separate reads of the
                            // operating clock.
                            var approvalLink = _approvalLinkService.GetdApprovalLink(bno, cardPayment.AttachedYear);
                            if (approvalLink != null)
                            {
                                approvalLink.ACTIVE = 0;
                                approvalLink.ISSUEDATE = GlobalUtil.GetOperatingDatetime();
                                approvalLink.ISSUETIME = GlobalUtil.GetOperatingDatetime().ToString("HH:mm:ss");
                                _approvalLinkService.UpdateApprovalLink(approvalLink);
                            }

                            // All card approvals in the window are fetched again for each payment.
                            // Matching uses the auth number, card company, CNO and _vanType, and
                            // every match is deleted.
                            var cardApprovals = this._cardApprovalService.GetCardApprovals(startDateTime, endDateTime)
                                .Where(x => x.ApAuthNum.Equals(cardPayment.ApprovalNo) &&
                                    x.CardComp.Equals(cardPayment.CardCompanyName) &&
                                    x.Cno.Equals(cardPayment.CNO) &&
                                    x.VanMode.Equals(this._vanType))
                                .ToList();

                            if (cardApprovals.Any())
                            {
                                foreach (var cardApproval in cardApprovals)
                                {
                                    this._cardApprovalService.DeleteCardApproval(cardApproval);
                                }
                            }
                        }

                        //정확한 카드 정보가 들어가지 않아 수정
                        foreach (var cardPayment in paymentApprovals)
                        {
                            // This pass starts only after every payment's old approvals are
                            // deleted, so the rows inserted below cannot be caught by that
                            // deletion. The bill number is looked up again because the first loop
                            // did not keep it.
                            var bno = _billService.GetBno(cardPayment.HospitalNo,
                                cardPayment.CNO,
                                cardPayment.AttachedYear,
                                Convert.ToInt32(cardPayment.Wno));

                            //비과세
                            if (cardPayment.TaxfreeAmount > 0)
                            {
                                // TotalAmount is overwritten before mapping, so the inserted
                                // approval carries only the tax-free part. Example: tax-free 3000
                                // and taxable 7000 produce two approvals of 3000 and 7000. The
                                // tax-free insert runs first, and after both blocks TotalAmount
                                // holds the taxable amount.
                                cardPayment.TotalAmount = cardPayment.TaxfreeAmount;
                                int rno = (_cardApprovalService.InsertCardApprovalAndGetRno(this.cMapper.Map<CardApproval>(cardPayment)));
                                // The link is looked up by the newly returned rno. When none
                                // exists, a new active link is inserted; otherwise only its issue
                                // stamp is refreshed.
                                var approvalLink = _approvalLinkService.GetdApprovalLink(rno, bno, cardPayment.AttachedYear);
                                if (approvalLink == null)
                                {
                                    var newApproval = CreateApprovalLink(bno, cardPayment.AttachedYear, rno);
                                    _approvalLinkService.InsertApprovalLink(newApproval);
                                }
                                else
                                {
                                    approvalLink.ISSUEDATE = GlobalUtil.GetOperatingDatetime();
                                    approvalLink.ISSUETIME = GlobalUtil.GetOperatingDatetime().ToString("HH:mm:ss");
                                    _approvalLinkService.UpdateApprovalLink(approvalLink);
                                }
                            }

                            //과세
                            if (cardPayment.TaxableAmount > 0)
                            {
                                // Same steps as the tax-free block, using the taxable part as the
                                // approval's total. A zero or negative amount skips that insert.
                                cardPayment.TotalAmount = cardPayment.TaxableAmount;
                                int rno = (_cardApprovalService.InsertCardApprovalAndGetRno(this.cMapper.Map<CardApproval>(cardPayment)));
                                var approvalLink = _approvalLinkService.GetdApprovalLink(rno, bno, cardPayment.AttachedYear);
                                if (approvalLink == null)
                                {
                                    var newApproval = CreateApprovalLink(bno, cardPayment.AttachedYear, rno);
                                    _approvalLinkService.InsertApprovalLink(newApproval);
                                }
                                else
                                {
                                    approvalLink.ISSUEDATE = GlobalUtil.GetOperatingDatetime();
                                    approvalLink.ISSUETIME = GlobalUtil.GetOperatingDatetime().ToString("HH:mm:ss");
                                    _approvalLinkService.UpdateApprovalLink(approvalLink);
                                }
                            }
                        }

                        // "1" is written only after both loops finish. An exception before this
                        // point leaves the stored value at "0" through the catch below.
                        var itemStastus = ItemStatus.UPDATE;
                        if (option == null) itemStastus = ItemStatus.INSERT;
                        var newOption = CreateFOption("FINALE", "FINALE", "REVISE CARDAPP DATA", Convert.ToInt32(true).ToString(), itemStastus);
                        _optionService.SaveOption(newOption);

                        LogService.Instance.Info($"========={nameof(ReviseCardAppData)} 종료: {DateTime.Now}===========");
                    }
                }
            }
            catch (Exception ex)
            {
                // Work done before the failure is not undone here. The option is read again to
                // choose INSERT or UPDATE, because the local from the try block is out of scope.
                // Storing "0" makes the next call rerun the whole revision.
                LogService.Instance.Error(ex.Message);
                var itemStastus = ItemStatus.INSERT;
                if (_optionService.GetOption("FINALE", "FINALE", "REVISE CARDAPP DATA") != null)
                {
                    itemStastus = ItemStatus.UPDATE;
                }

                var newOption = CreateFOption("FINALE", "FINALE", "REVISE CARDAPP DATA", Convert.ToInt32(false).ToString(), itemStastus);
                _optionService.SaveOption(newOption);
            }
        }
    }
}
