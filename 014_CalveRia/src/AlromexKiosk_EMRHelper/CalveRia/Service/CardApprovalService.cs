/*
 * Stores and reads card payment records in two tables. Approval rows are CardApproval objects
 * mapped to and from CardApp. Payment rows are ZalrarenPaymentApproval or Fee objects mapped to
 * CardPayment. One AutoMapper instance built from CardApprovalProfile does every conversion, so a
 * field must be mapped there to reach the database. The single-record insert methods write the
 * generated key back onto the caller's object. The Fee-batch inserts write approval rows first and
 * put the resulting number into the matching payment row. The cancel path finds approved rows of
 * both kinds for the fee's payment date and flips them to cancelled.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using CalveRia.AutoMapperProfile;
using CalveRia.Model;
using CalveRia.Service.Base;
using ZalrarenPaymentType = LanmeVia.ZalrarenPaymentType;
using LanmeVia.Util;
using QuadeRo.EMRModel;
using QuadeRo.Payment;
using NorveTix.Model;
using NorveTix.Repository;
using PatientClasses = LanmeVia.CommonType.PatientClasses;
using VanTypes = LanmeVia.CommonType.VanTypes;

namespace CalveRia.Service
{
    public class CardApprovalService : ICardApprovalService
    {
        /// <summary>
        /// Both DAOs are resolved from the DI kernel as each instance is constructed, and every
        /// method below goes through one of them.
        /// </summary>
        private readonly ICardAppDao _cardAppDao = DI.KernelFactory.GetInstance<ICardAppDao>();
        private readonly ICardPaymentDao _cardPaymentDao = DI.KernelFactory.GetInstance<ICardPaymentDao>();

        /// <summary>
        /// 맵퍼 전역 선언.
        /// </summary>
        private readonly Mapper cardApprovalMapper = new Mapper(new MapperConfiguration(cfg =>
            cfg.AddProfile<CardApprovalProfile>()));

        /// <summary>
        /// 수납 내역 가져오기
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public IEnumerable<CardApproval> GetCardApprovals(DateTime begin, DateTime end)
        {

            // Select is lazy, so each CardApp is mapped only as the caller enumerates the result,
            // and again on every further enumeration.
            return _cardAppDao.GetCardApps(begin, end).Select(src => cardApprovalMapper.Map<CardApproval>(src));
        }

        /// <summary>
        /// Same as GetCardApprovals, with the VAN type passed to the DAO as a plain int instead of
        /// the VanTypes enum used elsewhere.
        /// </summary>
        public IEnumerable<CardApproval> GetCardApprovalsByKiosk(DateTime begin, DateTime end, int vanType)
        {
            return _cardAppDao.GetCardAppsByKiosk(begin, end, vanType).Select(src => cardApprovalMapper.Map<CardApproval>(src));
        }

        /// <summary>
        /// 수납 내역 업데이트
        /// </summary>
        /// <param name="cardApproval"></param>
        public void UpdateCardApproval(CardApproval cardApproval)
        {
            // The DAO sees only the values the profile copies into this new CardApp.
            var cardApp = cardApprovalMapper.Map<CardApp>(cardApproval);
            _cardAppDao.Update(cardApp);
        }

        /// <summary>
        /// 수납 내역 저장
        /// </summary>
        /// <param name="cardApproval"></param>
        public void InsertCardApproval(CardApproval cardApproval)
        {
            var cardApp = cardApprovalMapper.Map<CardApp>(cardApproval);
            // Insert returns the new row's key, which is copied into Rno so the caller can refer
            // to the stored row; if the DAO returns 57, cardApproval.Rno becomes 57.
            var newRno = _cardAppDao.Insert(cardApp);
            cardApproval.Rno = newRno;
        }

        
        public ZalrarenPaymentApproval GetZalrarenPaymentApproval(string ddTransactionId, string hospitalNo)
        {
            ZalrarenPaymentApproval paymentModel = null;
            // Returns null when the DAO finds no row, instead of mapping a null.
            var cardPayment = _cardPaymentDao.Get(ddTransactionId, hospitalNo);

            if (cardPayment != null)
            {
                paymentModel = cardApprovalMapper.Map<ZalrarenPaymentApproval>(cardPayment);
            }
            return paymentModel;
        }

        public ZalrarenPaymentApproval GetZalrarenPaymentApproval(string chartNo, PatientClasses admOpd, int attachedYear, int wno, VanTypes vanType)
        {
            ZalrarenPaymentApproval paymentModel = null;
            // Alternate key of chart number, patient class, year, wno and VAN type, with the same
            // null result when nothing is found.
            var cardPayment = _cardPaymentDao.Get(chartNo, admOpd, attachedYear, wno, vanType);

            if (cardPayment != null)
            {
                paymentModel = cardApprovalMapper.Map<ZalrarenPaymentApproval>(cardPayment);
            }
            return paymentModel;
        }

        public string GetZalrarenPaymentApprovalWno(string id, string hospitalNo)
        {
            // The DAO's string result is returned as is, with no mapping.
            return _cardPaymentDao.GetPaymentApproval(id, hospitalNo);
        }

        public void InsertZalrarenPaymentApproval(ZalrarenPaymentApproval zalrarenPaymentApproval)
        {
            var cardPayment = cardApprovalMapper.Map<CardPayment>(zalrarenPaymentApproval);
            // The generated id is written back onto the argument, as InsertCardApproval does with
            // Rno.
            var newId = _cardPaymentDao.Insert(cardPayment);
            zalrarenPaymentApproval.Id = newId;
        }

        /// <summary>
        /// Each fee produces zero, one or two approval rows and exactly one payment row, all
        /// written in loop order; an exception midway leaves the rows of earlier fees in place.
        /// </summary>
        public void InsertZalrarenPaymentApproval(Fee[] fees, VanTypes vanType)
        {
            foreach (var fee in fees)
            {
                var cardApproval = cardApprovalMapper.Map<CardApproval>(fee);
                var cardApp = cardApprovalMapper.Map<CardApp>(cardApproval);
                // VanMode is set after mapping, so it overrides whatever value the profile
                // produced.
                cardApp.VanMode = (int)vanType;

                // wno ends up holding the key of the first approval row written. That is the
                // non-taxed row if its amount is positive, otherwise the taxed row. With a
                // non-taxed amount of 0 and a taxed amount of 5000, only the taxed row is written
                // and its key is used. If both amounts are zero or less, no approval row is
                // written and RNO stays null.
                int? wno = null;
                if (cardApp.ApNonTaxCardAmt > 0)
                {
                    // When both amounts are positive, the same CardApp is inserted twice, with
                    // false here and true below.
                    wno = _cardAppDao.Insert(cardApp, false);
                }
                if (cardApp.ApTaxCardAmt > 0)
                {
                    var _result = _cardAppDao.Insert(cardApp, true);
                    if (!wno.HasValue)
                    {
                        wno = _result;
                    }
                }

                #region 카드결재정보
                var cardPayment = cardApprovalMapper.Map<CardPayment>(fee);
                // Status becomes the key whose value equals fee.paymentState. If nothing matches,
                // FirstOrDefault yields a default pair, so Status gets the default of the key
                // type.
                cardPayment.Status = ZalrarenPaymentType.ZalrarenPaymentTypeValue.RefundPaymentStateNames.FirstOrDefault(x => x.Value == fee.paymentState).Key;
                cardPayment.VanMode = vanType;
                // The amounts are copied from the fee's nested bills after mapping, so they
                // override the map. A null TotalPayment, bill, chart or receipt throws here.
                cardPayment.TotalAmount = fee.TotalPayment.TotalAmount;
                cardPayment.SupplyAmount = fee.TotalPayment.SupplyAmount;
                cardPayment.Tax = fee.TotalPayment.Tax;
                cardPayment.TaxfreeAmount = fee.NonTaxableMedicalBill.TotalAmount;
                cardPayment.TaxableAmount = fee.TaxableMedicalBill.TotalAmount;
                cardPayment.CNO = fee.chart.chartNo;
                // If receipt.id cannot be converted to int, Convert throws and the loop stops for
                // the remaining fees.
                cardPayment.Wno = Convert.ToInt32(fee.receipt.id);
                // Links the payment row to the approval row chosen above, or to nothing when no
                // approval row was written.
                cardPayment.RNO = wno;
                _cardPaymentDao.Insert(cardPayment);
                #endregion 카드결재정보
            }
        }

        /// <summary>
        /// Same flow as the previous overload, except that approval rows go through
        /// InsertWithKioskAppInfo with kioskVanType; the payment row is built the same way.
        /// </summary>
        public void InsertZalrarenPaymentApprovalWithKioskVanType(Fee[] fees, VanTypes vanType, int kioskVanType)
        {
            foreach (var fee in fees)
            {
                var cardApproval = cardApprovalMapper.Map<CardApproval>(fee);
                var cardApp = cardApprovalMapper.Map<CardApp>(cardApproval);
                cardApp.VanMode = (int)vanType;

                int? wno = null;
                if (cardApp.ApNonTaxCardAmt > 0)
                {
                    wno = _cardAppDao.InsertWithKioskAppInfo(cardApp, false, kioskVanType);
                }
                if (cardApp.ApTaxCardAmt > 0)
                {
                    var _result = _cardAppDao.InsertWithKioskAppInfo(cardApp, true, kioskVanType);
                    if (!wno.HasValue)
                    {
                        wno = _result;
                    }
                }

                #region 카드결재정보
                var cardPayment = cardApprovalMapper.Map<CardPayment>(fee);
                cardPayment.Status = ZalrarenPaymentType.ZalrarenPaymentTypeValue.RefundPaymentStateNames.FirstOrDefault(x => x.Value == fee.paymentState).Key;
                cardPayment.VanMode = vanType;
                cardPayment.TotalAmount = fee.TotalPayment.TotalAmount;
                cardPayment.SupplyAmount = fee.TotalPayment.SupplyAmount;
                cardPayment.Tax = fee.TotalPayment.Tax;
                cardPayment.TaxfreeAmount = fee.NonTaxableMedicalBill.TotalAmount;
                cardPayment.TaxableAmount = fee.TaxableMedicalBill.TotalAmount;
                cardPayment.CNO = fee.chart.chartNo;
                cardPayment.Wno = Convert.ToInt32(fee.receipt.id);
                cardPayment.RNO = wno;
                _cardPaymentDao.Insert(cardPayment);
                #endregion 카드결재정보
            }
        }

        public void UpdateZalrarenPaymentApproval(ZalrarenPaymentApproval zalrarenPaymentApproval)
        {
            // As with UpdateCardApproval, only the mapped values reach the DAO.
            var cardPayment = cardApprovalMapper.Map<CardPayment>(zalrarenPaymentApproval);
            _cardPaymentDao.Update(cardPayment);
        }

        /// <summary>
        /// Zalraren 결재 정보 가져오기
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public IEnumerable<CardPayment> GetZalrarenPaymentApprovals(DateTime begin, DateTime end)
        {
            // Returns CardPayment entities unmapped; the cancel path edits and updates these
            // objects directly.
            return _cardPaymentDao.GetPaymentApprovals(begin, end);
        }

        /// <summary>
        /// 카드사별 결제  정보 가져오기
        /// </summary>
        /// <param name="approvalNo"></param>
        /// <param name="cardCompanyName"></param>
        /// <param name="approvalDatetime"></param>
        /// <returns></returns>
        public CardPayment GetCreditPayment(string approvalNo, string cardCompanyName, DateTime approvalDatetime)
        {
            // Looks up a single payment by approval number, card company and approval time, all
            // passed unchanged to the DAO.
            return _cardPaymentDao.GetCreditPayment(approvalNo, cardCompanyName, approvalDatetime);
        }

        /// <summary>
        /// Zalraren 결재 정보 가져오기
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public IEnumerable<CardPayment> GetZalrarenPaymentApproval(DateTime begin, DateTime end, string cno, string approvalNo)
        {
            // Same date range as GetZalrarenPaymentApprovals, narrowed by chart number and
            // approval number inside the DAO.
            return _cardPaymentDao.GetPaymentApprovals(begin, end, cno, approvalNo);
        }

        /// <summary>
        /// Zalraren 결재 정보 가져오기
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public IEnumerable<CardPayment> GetZalrarenPaymentCancellation(DateTime begin, DateTime end, string cno, string approvalNo)
        {
            // Counterpart of the query above for cancellation rows.
            return _cardPaymentDao.GetPaymentCancellations(begin, end, cno, approvalNo);
        }


        /// <summary>
        /// 수납 내역 저장
        /// </summary>
        /// <param name="cardApproval"></param>
        public void InsertCardApproval(CardApproval cardApproval, bool taxExist)
        {
            var cardApp = cardApprovalMapper.Map<CardApp>(cardApproval);
            // Here the caller chooses taxExist; the Fee batch instead decides it from the taxed
            // and non-taxed amounts.
            var newRno = _cardAppDao.Insert(cardApp, taxExist);
            cardApproval.Rno = newRno;
        }

        /// <summary>
        /// 수납 내역 삭제
        /// </summary>
        /// <param name="cardApproval"></param>
        public void DeleteCardApproval(CardApproval cardApproval)
        {
            var cardApp = cardApprovalMapper.Map<CardApp>(cardApproval);
            _cardAppDao.Delete(cardApp);
        }



        /// <summary>
        /// 수납 내역 저장 후 Rno 반환
        /// </summary>
        /// <param name="cardApproval"></param>
        public int InsertCardApprovalAndGetRno(CardApproval cardApproval)
        {
            var cardApp = cardApprovalMapper.Map<CardApp>(cardApproval);
            // Returns the key instead of writing it back, so cardApproval.Rno is left unchanged.
            return _cardAppDao.Insert(cardApp);
        }

        /// <summary>
        /// Explicit interface implementation, so it can be called only through an
        /// ICardApprovalService reference.
        /// </summary>
        void ICardApprovalService.UpdateApprovalToCancel(Fee[] fees, VanTypes vanType)
        {
            // A single timestamp is shared by every row cancelled in this call.
            DateTime now = GlobalUtil.GetOperatingDatetime();

            foreach (var fee in fees)
            {
                #region 수납내역
                // Loads the approvals for the fee's payment date, then filters them in memory on
                // chart number, yNum, card type, authorization number, date and VAN type. Only
                // rows still marked IsApproval match, so repeating the call for the same fee
                // changes nothing.
                var approvals = GetCardApprovals(fee.paymentTime.Date, fee.paymentTime.Date)
                    .Where(item => item.Cno == fee.chart.chartNo &&
                                   item.Yoyangnum == fee.yNum &&
                                   item.CardComp == fee.cardType &&
                                   item.ApAuthNum == fee.authorizationNumber &&
                                   item.AppDateTime.Date == fee.paymentTime.Date &&
                                   item.VanMode == vanType &&
                                   item.IsApproval);

                foreach (var item in approvals)
                {
                    item.IsApproval = false;
                    // AppDateTime becomes the cancel time, and the original payment time is kept
                    // in OrgAppDateTime.
                    item.AppDateTime = now;
                    item.OrgAppDateTime = fee.paymentTime;
                    var cardApp = cardApprovalMapper.Map<CardApp>(item);
                    _cardAppDao.Update(cardApp);
                }
                #endregion 수납내역

                #region 카드결재정보
                // Payment rows are matched on the same fields, but by Status APPROVAL instead of a
                // flag, so rows already cancelled are not touched again.
                var payments = GetZalrarenPaymentApprovals(fee.paymentTime.Date, fee.paymentTime.Date)
                    .Where(item => item.CNO == fee.chart.chartNo &&
                                   item.HospitalNo == fee.yNum &&
                                   item.CardCompanyName == fee.cardType &&
                                   item.ApprovalNo == fee.authorizationNumber &&
                                   item.Status == ZalrarenPaymentType.EnumTransactionStatus.APPROVAL &&
                                   item.VanMode == vanType);

                foreach (var item in payments)
                {
                    // The approval number is reused as the cancel number.
                    item.CancelNo = item.ApprovalNo;
                    item.CancelDatetime = now;
                    item.Status = ZalrarenPaymentType.EnumTransactionStatus.CANCEL;

                    // The CardPayment entity is updated directly, with no mapping step.
                    _cardPaymentDao.Update(item);
                }
                #endregion 카드결재정보

            }
        }
    }
}
