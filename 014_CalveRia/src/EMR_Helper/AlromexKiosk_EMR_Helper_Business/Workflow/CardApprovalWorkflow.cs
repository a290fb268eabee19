/*
 * Records card payments for the EMR and reads them back as Fee objects. The Fee[] overload of
 * SaveCardApproval inserts approved fees and, for refunds, marks the matching card approval rows
 * and payment approval rows as cancelled. The mobile overload upserts a card approval row first
 * and then a payment approval row, linking the two through Rno. GetCardApprovals and
 * GetCardApprovalsByKiosk load card approval rows for a chart and expand each row into one Fee per
 * matching payment approval, or into a single Fee built from the card amount when no payment
 * approval matches. All conversions go through one AutoMapper instance built from
 * CardApprovalProfile.
 */
namespace CalveRia.Workflow
{
    using QuadeRo.Payment;
    using CalveRia.AutoMapperProfile;
    using CalveRia.DI;
    using CalveRia.Model;
    using CalveRia.Service.Base;
    using CalveRia.Workflow.Base;
    using LanmeVia.Constant;
    using LanmeVia.Util;

    using Newtonsoft.Json.Linq;
    using AutoMapper;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Numerics;
    using QuadeRo.EMRModel;
    using NorveTix.Model;
    using LanmeVia.CommonType;
    using System.Collections;

    using DetailEMRBill = QuadeRo.Payment.DetailBill;
    using Fee = QuadeRo.EMRModel.Fee;
    using static LanmeVia.Constant.Constants.Literals;

    public class CardApprovalWorkflow : ICardApprovalWorkflow
    {
        #region 멤버 필드

        /// <summary>
        /// Both services are resolved from KernelFactory when the workflow object is created, so
        /// the parameterless constructor is enough to get a working instance.
        /// </summary>
        private readonly ICardApprovalService _cardApprovalService = KernelFactory.GetInstance<ICardApprovalService>();
        private readonly IPatientService _patientService = KernelFactory.GetInstance<IPatientService>();
        /// <summary>
        /// Shared by every method; each Map call depends on a type pair configured in
        /// CardApprovalProfile, and AutoMapper throws at the Map call for a pair that is not
        /// configured.
        /// </summary>
        private readonly Mapper cMapper = new Mapper(new MapperConfiguration(cfg => { cfg.AddProfile<CardApprovalProfile>(); }));

        #endregion

        #region 생성자 함수

        public CardApprovalWorkflow()
        {
        }

        #endregion

        /// <summary>
        /// The tax-free part carries no tax, so supply equals total; TaxfreeAmount 3000 gives
        /// TotalAmount 3000, Tax 0, SupplyAmount 3000.
        /// </summary>
        private QuadeRo.Payment.DetailBill CreateNonTaxableDetailBill(CardPayment cardPayment)
        {
            return new QuadeRo.Payment.DetailBill
            {
                TotalAmount = cardPayment.TaxfreeAmount,
                Tax = 0,
                SupplyAmount = cardPayment.TaxfreeAmount,
            };
        }

        /// <summary>
        /// Used when no payment approval record exists, so the whole card amount is treated as tax
        /// free.
        /// </summary>
        private QuadeRo.Payment.DetailBill CreateNonTaxableDetailBill(int cardAmt)
        {
            return new QuadeRo.Payment.DetailBill
            {
                TotalAmount = cardAmt,
                Tax = 0,
                SupplyAmount = cardAmt,
            };
        }

        /// <summary>
        /// Supply is total minus tax: TaxableAmount 11000 with Tax 1000 gives SupplyAmount 10000.
        /// </summary>
        private QuadeRo.Payment.DetailBill CreateTaxableDetailBill(CardPayment cardPayment)
        {
            return new QuadeRo.Payment.DetailBill
            {
                TotalAmount = cardPayment.TaxableAmount,
                Tax = cardPayment.Tax,
                SupplyAmount = (cardPayment.TaxableAmount - cardPayment.Tax),
            };
        }

        /// <summary>
        /// Adds the two parts field by field; 3000/0/3000 plus 11000/1000/10000 gives TotalAmount
        /// 14000, Tax 1000, SupplyAmount 13000.
        /// </summary>
        private QuadeRo.Payment.Bill CreateTotalPaymentBill(DetailBill nonTaxableMedicalBill, DetailBill taxableMedicalBill)
        {
            return new QuadeRo.Payment.Bill
            {
                TotalAmount = nonTaxableMedicalBill.TotalAmount + taxableMedicalBill.TotalAmount,
                Tax = nonTaxableMedicalBill.Tax + taxableMedicalBill.Tax,
                SupplyAmount = nonTaxableMedicalBill.SupplyAmount + taxableMedicalBill.SupplyAmount
            };
        }

        /// <summary>
        /// Same figures as the card-amount tax-free bill; the whole amount is both total and
        /// supply.
        /// </summary>
        private QuadeRo.Payment.Bill CreateTotalPaymentBill(int cardAmt)
        {
            return new QuadeRo.Payment.Bill
            {
                TotalAmount = cardAmt,
                Tax = 0,
                SupplyAmount = cardAmt,
            };
        }

        /// <summary>
        /// Looks up the credit payment by approval number, card company and approval time;
        /// ApprovalDatetime.Value throws when the time is null. When nothing is found, a new Bill
        /// with no values set here is returned instead of null.
        /// </summary>
        private QuadeRo.Payment.Bill CreateCreditPaymentBill(CardPayment zalrarenPaymentApproval)
        {
            var creditPayment = _cardApprovalService.GetCreditPayment(zalrarenPaymentApproval.ApprovalNo, zalrarenPaymentApproval.CardCompanyName, zalrarenPaymentApproval.ApprovalDatetime.Value);
            if (creditPayment is not null)
            {
                return new QuadeRo.Payment.Bill
                {
                    TotalAmount = creditPayment.TotalAmount,
                    Tax = creditPayment.Tax,
                    SupplyAmount = creditPayment.SupplyAmount
                };
            }
            else {
                return new QuadeRo.Payment.Bill();
            }
        }

        /// <summary>
        /// Select is deferred, so each record is mapped to a Fee only when the caller enumerates
        /// the result.
        /// </summary>
        public IEnumerable<Fee> GetAllCardApprovals(DateTime begin, DateTime end)
        {
            return _cardApprovalService.GetCardApprovals(begin, end).Select(src => cMapper.Map<Fee>(src));
        }

        /// <summary>
        /// Each fee is handled by its payment state; fees in any other state are skipped.
        /// </summary>
        public void SaveCardApproval(Fee[] fees, VanTypes vanType)
        {
            foreach (Fee fee in fees)
            {
                if (fee.paymentState == Constants.Literals.PaymentState.Approval)
                {
                    // A fee whose taxable and tax-free totals are both zero or less is not stored.
                    if (fee.NonTaxableMedicalBill.TotalAmount > 0 || fee.TaxableMedicalBill.TotalAmount > 0)
                    {
                        CardApproval cardApproval = this.cMapper.Map<CardApproval>(fee);
                        cardApproval.VanMode = vanType;

                        // The same mapped record is inserted once per positive part, and the flag
                        // selects the part: tax-free 3000 with taxable 0 gives one insert with
                        // false, while both positive gives two inserts.
                        if (fee.NonTaxableMedicalBill.TotalAmount > 0)
                        {
                            _cardApprovalService.InsertCardApproval(cardApproval, false);

                        }

                        if (fee.TaxableMedicalBill.TotalAmount > 0)
                        {
                            _cardApprovalService.InsertCardApproval(cardApproval, true);
                        }
                    }
                }
                else if (fee.paymentState == Constants.Literals.PaymentState.Refund)
                {
                    // Only records from the fee's own payment time are searched; a match needs the
                    // same chart, hospital number, authorization number, card company and VAN
                    // mode.
                    var cardApprovals = _cardApprovalService.GetCardApprovals(fee.paymentTime, fee.paymentTime).Where(x =>
                        x.Cno.Equals(fee.chart.chartNo) && x.Yoyangnum.Equals(fee.yNum) && x.ApAuthNum.Equals(fee.authorizationNumber) && x.CardComp.Equals(fee.cardType) && x.VanMode.Equals(vanType));
                    foreach (var cardApproval in cardApprovals)
                    {
                        // Cancellation is recorded in place: IsApproval turns false, AppDateTime
                        // becomes the cancel time, and the original approval time moves to
                        // OrgAppDateTime.
                        cardApproval.IsApproval = false;
                        cardApproval.AppDateTime = fee.paymentCancelTime;
                        cardApproval.OrgAppDateTime = fee.paymentTime;
                        _cardApprovalService.UpdateCardApproval(cardApproval);
                    }

                    // Payment approval rows are touched only when the fee carries a payment key;
                    // Fees built without a payment record have an empty key and skip this step.
                    if (!string.IsNullOrEmpty(fee.paymentKey)) {
                        // BigInteger.Parse runs inside the filter for each record, so a key that
                        // is not numeric throws FormatException as soon as one record is compared.
                        var zalrarenPaymentApprovals = _cardApprovalService.GetZalrarenPaymentApprovals(fee.paymentTime, fee.paymentTime).Where(x => x.Id.Equals(BigInteger.Parse(fee.paymentKey)));
                        foreach (var zalrarenPaymentApproval in zalrarenPaymentApprovals)
                        {
                            zalrarenPaymentApproval.CancelNo = fee.authorizationNumber;
                            zalrarenPaymentApproval.CancelDatetime = fee.paymentCancelTime;
                            zalrarenPaymentApproval.Status = LanmeVia.ZalrarenPaymentType.EnumTransactionStatus.Cancelled;

                            // Records returned by this query are converted with the mapper before
                            // being passed to the update call.
                            _cardApprovalService.UpdateZalrarenPaymentApproval(cMapper.Map<ZalrarenPaymentApproval>(zalrarenPaymentApproval));
                        }

                    }
                }
            }
        }

        /// <summary>
        /// The order matters: the existing payment row and card approval row are looked up first,
        /// the card approval is then written so its Rno is known, and only then is the payment row
        /// inserted or updated with that Rno.
        /// </summary>
        public void SaveCardApproval(string transactionId, string ddTransactionId, MobileFee mobileFee, VanTypes vanType)
        {
            // [ZALRAREN]ZalrarenPaymentApproval(입력)
            ZalrarenPaymentApproval zalrarenPaymentApproval = cMapper.Map<ZalrarenPaymentApproval>(mobileFee);

            zalrarenPaymentApproval.TransactionId = transactionId;
            zalrarenPaymentApproval.DDTransactionId = ddTransactionId;
            zalrarenPaymentApproval.VanMode = vanType;
            // The year set here is kept only for a new payment row; an existing row keeps its
            // stored AttachedYear.
            zalrarenPaymentApproval.AttachedYear = GlobalUtil.GetOperatingDatetime().Year;

            // [DDO5001G.CARDAPP]Cardapp(출력)
            var thisPayment = _cardApprovalService.GetZalrarenPaymentApproval(zalrarenPaymentApproval.DDTransactionId, zalrarenPaymentApproval.HospitalNo);
            // 결제 테이블에 이미 넣은 게 있는지 구분
            bool isExistPaymentApproval = thisPayment is not null;

            // [DDO5001G.CARDAPP]Cardapp(출력)
            var thisApproval = _cardApprovalService
                .GetCardApprovals(zalrarenPaymentApproval.ApprovalDatetime.Value, zalrarenPaymentApproval.ApprovalDatetime.Value)
                .FirstOrDefault(x => x.Cno == zalrarenPaymentApproval.ChartNo
                                  && x.Yoyangnum == zalrarenPaymentApproval.HospitalNo
                                  && x.CardComp == zalrarenPaymentApproval.CardCompanyName
                                  && x.ApAuthNum == zalrarenPaymentApproval.ApprovalNo
                                  && x.ApCardAmt == zalrarenPaymentApproval.TotalAmount
                                  && x.VanMode == zalrarenPaymentApproval.VanMode);
            // 카드 승인내역 테이블에 이미 넣은 게 있는지 구분
            bool isExistCardApproval = thisApproval is not null;
            // 결제에서 카드승인내역 양식 맞추기
            CardApproval cardApproval = this.cMapper.Map<CardApproval>(zalrarenPaymentApproval);

            #region 카드 승인내역 저장 또는 업데이트
            // 카드 승인내역에 데이터가 있다면 번호를 얻어와 업데이트
            if (isExistCardApproval)
            {
                // Reusing the stored Rno makes the update target the existing row rather than the
                // values mapped from mobileFee.
                cardApproval.Rno = thisApproval.Rno;
                _cardApprovalService.UpdateCardApproval(cardApproval);
            }
            // 카드 결제에는 있으나 카드승인내역에는 없는 경우 
            else
            {
                // With a zero charge amount no card approval row is inserted, and the payment row
                // below then receives whatever Rno the mapping produced.
                if (mobileFee.ChargeAmount != 0)
                {
                    _cardApprovalService.InsertCardApproval(cardApproval, false);

                    // The insert is expected to set Rno; a negative value is treated as a failed
                    // save and aborts before the payment row is written.
                    if (cardApproval.Rno < 0)
                    {
                        throw new Exception("카드 승인내역(CARDAPP) 저장 오류, ddTransactionId : " + ddTransactionId);
                    }
                }
            }
            #endregion

            #region 결제 저장 또는 업데이트
            if (isExistPaymentApproval)
            {
                // Keys and ward or admission fields are copied from the stored row so the update
                // keeps them instead of the values mapped from mobileFee.
                zalrarenPaymentApproval.Id = thisPayment.Id;
                zalrarenPaymentApproval.AdmOpd = thisPayment.AdmOpd;
                zalrarenPaymentApproval.AttachedYear = thisPayment.AttachedYear;
                zalrarenPaymentApproval.Wno = thisPayment.Wno;
                zalrarenPaymentApproval.Admno = thisPayment.Admno;
                zalrarenPaymentApproval.BNO = thisPayment.BNO;
                zalrarenPaymentApproval.RNO = thisPayment.RNO;

                _cardApprovalService.UpdateZalrarenPaymentApproval(zalrarenPaymentApproval);
            }
            else
            {
                // Links the new payment row to the card approval row written above.
                zalrarenPaymentApproval.RNO = cardApproval.Rno;
                _cardApprovalService.InsertZalrarenPaymentApproval(zalrarenPaymentApproval);

                // A negative Id after the insert is treated as a failed save.
                if (zalrarenPaymentApproval.Id < 0)
                {
                    throw new Exception("카드 승인내역(CardPayment) 저장 오류, ddTransactionId : " + ddTransactionId);
                }
            }
            #endregion
        }

        /// <summary>
        /// Builds the prefix, the receipt id left-padded with zeros to 10 characters, and the
        /// current tick count; id "123" gives prefix + "0000000123" + ticks. PadLeft never shortens
        /// a longer id, and two calls in the same tick with the same receipt give the same value.
        /// </summary>
        public string GenerateFakeZalrarenPaymentTransactionId(QuadeRo.EMRModel.Receipt receipt)
        {
            return string.Format("{0}{1}{2}", Constants.Literals.Affixes.Prefix.ZalrarenPaymentFakeTransactionId, receipt.id.PadLeft(10, '0'), DateTime.Now.Ticks);
        }

        /// <summary>
        /// Two passes over the same date range: the first collects distinct authorization numbers
        /// for this chart and VAN mode, and the second takes every row with one of those numbers
        /// and that VAN mode without filtering on chart again.
        /// </summary>
        public IEnumerable<QuadeRo.EMRModel.Fee> GetCardApprovals(Chart chart, DateTime begin, DateTime end, VanTypes vanType)
        {
            var cardApprovals = _cardApprovalService.GetCardApprovals(begin, end).Where(x =>
                x.Cno.Equals(chart.chartNo) && x.VanMode.Equals(vanType));
            var cardApprovalNumbers = cardApprovals.Select(x => x.ApAuthNum).Distinct().ToList();

            List<QuadeRo.EMRModel.Fee> fees = new List<QuadeRo.EMRModel.Fee>();
            // When the chart has no rows in the range, an empty list is returned.
            if (cardApprovalNumbers.Any())
            {
                foreach (var cardApproval in _cardApprovalService.GetCardApprovals(begin, end).Where(x => cardApprovalNumbers.Contains(x.ApAuthNum) && x.VanMode.Equals(vanType)).ToList())
                {
                    // Payment approvals are matched on the row's approval time, chart number and
                    // authorization number.
                    var zalrarenPaymentApprovals = _cardApprovalService.GetZalrarenPaymentApproval(cardApproval.AppDateTime, cardApproval.AppDateTime,cardApproval.Cno, cardApproval.ApAuthNum).ToList();
                    QuadeRo.EMRModel.Fee fee = null;
                    if (zalrarenPaymentApprovals.Any())
                    {
                        foreach (var zalrarenPaymentApproval in zalrarenPaymentApprovals)
                        {
                            string paymentKey = zalrarenPaymentApproval.Id.ToString();
                            // Checks the whole result list, so a payment approval matched by
                            // several card approval rows produces only one Fee.
                            if (!fees.Exists(fee => fee.paymentKey == paymentKey))
                            {
                                fee = cMapper.Map<QuadeRo.EMRModel.Fee>(cardApproval);

                                fee.paymentKey = paymentKey;
                                fee.chart = this._patientService.GetPatient(cardApproval.Cno);
                                // The cast throws InvalidOperationException when the payment
                                // approval has no approval time.
                                fee.paymentTime = (DateTime)zalrarenPaymentApproval.ApprovalDatetime;
                                fee.cardNumber = zalrarenPaymentApproval.CardNumber;
                                fee.NonTaxableMedicalBill = CreateNonTaxableDetailBill(zalrarenPaymentApproval);
                                fee.TaxableMedicalBill = CreateTaxableDetailBill(zalrarenPaymentApproval);
                                fee.TotalPayment = CreateTotalPaymentBill(fee.NonTaxableMedicalBill, fee.TaxableMedicalBill);
                                fee.CreditPayment = CreateCreditPaymentBill(zalrarenPaymentApproval);
                                fee.totalAmount = fee.TotalPayment.TotalAmount;

                                fees.Add(fee);

                            }
                        }

                    }
                    else
                    {
                        // Without a payment approval, the card amount alone fills the tax-free,
                        // total and credit bills, TaxableMedicalBill keeps the mapped value, and
                        // the empty payment key marks the Fee as having no payment record.
                        fee = cMapper.Map<QuadeRo.EMRModel.Fee>(cardApproval);

                        fee.chart = this._patientService.GetPatient(cardApproval.Cno);
                        fee.NonTaxableMedicalBill = CreateNonTaxableDetailBill(cardApproval.ApCardAmt);
                        fee.TotalPayment = CreateTotalPaymentBill(cardApproval.ApCardAmt);
                        fee.CreditPayment = CreateTotalPaymentBill(cardApproval.ApCardAmt);
                        fee.paymentKey = string.Empty;
                        fees.Add(fee);
                    }
                }
            }
            return fees;
        }

        /// <summary>
        /// Same expansion as GetCardApprovals, but rows come from the kiosk query filtered by
        /// kioskVanType, and cancelled rows are matched against payment cancellations.
        /// </summary>
        public IEnumerable<QuadeRo.EMRModel.Fee> GetCardApprovalsByKiosk(Chart chart, DateTime begin, DateTime end, VanTypes vanType, int kioskVanType)
        {
            var cardApprovals = _cardApprovalService.GetCardApprovalsByKiosk(begin, end, kioskVanType).Where(x =>
                x.Cno.Equals(chart.chartNo) && x.VanMode.Equals(vanType));
            var cardApprovalNumbers = cardApprovals.Select(x => x.ApAuthNum).Distinct().ToList();

            List<QuadeRo.EMRModel.Fee> fees = new List<QuadeRo.EMRModel.Fee>();
            if (cardApprovalNumbers.Any())
            {
                foreach (var cardApproval in _cardApprovalService.GetCardApprovalsByKiosk(begin, end, kioskVanType).Where(x => cardApprovalNumbers.Contains(x.ApAuthNum) && x.VanMode.Equals(vanType)).ToList())
                {
                    // Rows still approved look up payment approvals, while rows with IsApproval
                    // false look up cancellations with the same time, chart and authorization
                    // number.
                    var zalrarenPaymentApprovals = cardApproval.IsApproval ? _cardApprovalService.GetZalrarenPaymentApproval(cardApproval.AppDateTime, cardApproval.AppDateTime, cardApproval.Cno, cardApproval.ApAuthNum).ToList() : _cardApprovalService.GetZalrarenPaymentCancellation(cardApproval.AppDateTime, cardApproval.AppDateTime, cardApproval.Cno, cardApproval.ApAuthNum).ToList();
                    QuadeRo.EMRModel.Fee fee = null;
                    if (zalrarenPaymentApprovals.Any())
                    {
                        foreach (var zalrarenPaymentApproval in zalrarenPaymentApprovals)
                        {
                            string paymentKey = zalrarenPaymentApproval.Id.ToString();
                            // Deduplicates by payment key across all card approval rows, as in
                            // GetCardApprovals.
                            if (!fees.Exists(fee => fee.paymentKey == paymentKey))
                            {
                                fee = cMapper.Map<QuadeRo.EMRModel.Fee>(cardApproval);

                                fee.paymentKey = paymentKey;
                                fee.chart = this._patientService.GetPatient(cardApproval.Cno);
                                fee.paymentTime = (DateTime)zalrarenPaymentApproval.ApprovalDatetime;
                                fee.cardNumber = zalrarenPaymentApproval.CardNumber;
                                fee.NonTaxableMedicalBill = CreateNonTaxableDetailBill(zalrarenPaymentApproval);
                                fee.TaxableMedicalBill = CreateTaxableDetailBill(zalrarenPaymentApproval);
                                fee.TotalPayment = CreateTotalPaymentBill(fee.NonTaxableMedicalBill, fee.TaxableMedicalBill);
                                fee.CreditPayment = CreateCreditPaymentBill(zalrarenPaymentApproval);
                                fee.totalAmount = fee.TotalPayment.TotalAmount;

                                fees.Add(fee);

                            }
                        }
                    }
                    else
                    {
                        // Fallback for rows with no matching payment record: the card amount is
                        // treated as tax free and the payment key is left empty.
                        fee = cMapper.Map<QuadeRo.EMRModel.Fee>(cardApproval);

                        fee.chart = this._patientService.GetPatient(cardApproval.Cno);
                        fee.NonTaxableMedicalBill = CreateNonTaxableDetailBill(cardApproval.ApCardAmt);
                        fee.TotalPayment = CreateTotalPaymentBill(cardApproval.ApCardAmt);
                        fee.CreditPayment = CreateTotalPaymentBill(cardApproval.ApCardAmt);
                        fee.paymentKey = string.Empty;

                        fees.Add(fee);
                    }
                }
            }
            return fees;
        }
    }
}
