/*
 * Looks up a patient's pending medical fees, classifies each into a FeeState, and reports card
 * payments and cancellations back through AlromexMobileSelfCounterMethods. GetFees gets the
 * receipts, fetches each one's fee as JSON through GetFee, builds its non-taxable, taxable and
 * total bills, then derives its state from ConvertToFeeState and DetermineFeeState. Each
 * ReceiveFee overload and both cancel methods pack their values into one string with fields split
 * by SplitChar2, then pass it to the external methods. Every such call is tied to the PC whose
 * PcID matches the receipt key, compared without regard to case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalveRia.DI;
using CalveRia.Model;
using CalveRia.Service.Base;
using CalveRia.Util;
using CalveRia.Workflow.Base;
using ZalrarenPaymentType = LanmeVia.ZalrarenPaymentType;
using LanmeVia.CommonType;
using LanmeVia.Log;
using NorveTix.Model;
using QuadeRo.EMRModel;
using QuadeRo.Payment;
using Newtonsoft.Json;
using LanmeVia.Constant;

namespace CalveRia.Workflow
{
	/// <summary>
	/// 진료비수납 워크플로우
	/// </summary>
	public class ReceiveFeeWorkflow : IReceiveFeeWorkflow
	{
		// Services
		private readonly IPcService _pcService = KernelFactory.GetInstance<IPcService>();
		/// <summary>
		/// Like the PC service above, these services are resolved through KernelFactory once, when
		/// an instance is constructed, not on each call.
		/// </summary>
		private readonly IReceiptWorkflow _receiptWorkflow = KernelFactory.GetInstance<IReceiptWorkflow>();
		private readonly IDBSchemaService _dbSchemaService = KernelFactory.GetInstance<IDBSchemaService>();
		private readonly IOptionWorkflow _optionWorkflow = KernelFactory.GetInstance<IOptionWorkflow>();
		private readonly IZalraRenService _zalrarenService = KernelFactory.GetInstance<IZalraRenService>();
		private readonly ICardApprovalService _cardApprovalService = KernelFactory.GetInstance<ICardApprovalService>();

		// Factory method
		private ReceiveFee CreateEmptyFee(Chart chart, FeeState feeState)
		{
			// AdditionTreatments gets an empty array rather than null, so callers can enumerate it
			// on a placeholder fee too.
			return new ReceiveFee()
			{
				chart = chart,
				PaymentReadyState = feeState,
				AdditionTreatments = new TreatmentType[0],
			};
		}

		/// <summary>
		/// Copies the untaxed amounts as they are, with Tax fixed at 0, so SupplyAmount equals the
		/// price.
		/// </summary>
		private DetailBill CreateNonTaxableDetailBill(ReceiveFee receiveFee)
		{
			return new DetailBill()
			{
				AlreadyPaid = receiveFee.AlreadyPaid,
				CorporationCharge = receiveFee.CorporationCharge,
				Discount = receiveFee.Discount,
				MedicalCharge = receiveFee.MedicalCharge,
				PatientCharge = receiveFee.PatientCharge,
				Refund = receiveFee.Refund,
				SupportFund = receiveFee.SupportFund,
				UnPaid = receiveFee.UnPaid,
				TotalAmount = receiveFee.Price,
				Tax = 0,
				SupplyAmount = receiveFee.Price,
				NonBenefit = receiveFee.NonBenefit,
			};
		}

		private DetailBill CreateTaxableDetailBill(ReceiveFee receiveFee)
		{
			// Tax is the ceiling of one eleventh of PriceTax; for example, PriceTax 1000 gives
			// 1000 / 11 = 90.9…, so Tax is 91.
			var taxableMedicalBill =  new DetailBill()
			{
				AlreadyPaid = receiveFee.AlreadyPaidTax,
				CorporationCharge = receiveFee.CorporationChargeTax,
				Discount = receiveFee.DiscountTax,
				MedicalCharge = receiveFee.MedicalChargeTax,
				PatientCharge = receiveFee.PatientChargeTax,
				Refund = receiveFee.RefundTax,
				SupportFund = receiveFee.SupportFundTax,
				UnPaid = receiveFee.UnPaidTax,
				TotalAmount = receiveFee.PriceTax,
				Tax = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(receiveFee.PriceTax) / 11)),
			};
			if (taxableMedicalBill != null)
			{
				// SupplyAmount is whatever remains after tax, so Tax + SupplyAmount always equals
				// TotalAmount; in the example, 1000 - 91 = 909.
				taxableMedicalBill.SupplyAmount = taxableMedicalBill.TotalAmount - taxableMedicalBill.Tax;
			}
			return taxableMedicalBill;
		}

		private Bill CreateTotalPaymentBill(DetailBill nonTaxableMedicalBill, DetailBill taxableMedicalBill)
		{
			// Only the three totals are summed; the per-category amounts stay on the two detail
			// bills.
			return new Bill()
			{
				TotalAmount = nonTaxableMedicalBill.TotalAmount + taxableMedicalBill.TotalAmount,
				Tax = nonTaxableMedicalBill.Tax + taxableMedicalBill.Tax,
				SupplyAmount = nonTaxableMedicalBill.SupplyAmount + taxableMedicalBill.SupplyAmount,
			};
		}

		/// <summary>
		/// 수납 대기건 조회 (1건)
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="receipt"></param>
		/// <returns></returns>
		public ReceiveFee GetFee(Chart chart, Receipt receipt)
		{
			// Takes the first PC whose ID matches the receipt key, ignoring case; with no match
			// there is no fee to fetch, so null is returned.
			var pc = _pcService.GetAllPcs().FirstOrDefault(x => x.PcID.ToUpper().Equals(receipt.key.ToUpper()));
			if (pc == null)
				return null;
			//string返参
			string senddata = string.Empty;

			// Returns true on success and writes the fee data as JSON into senddata through the
			// ref argument; the matched PC's SubManagerUserID is sent along with it.
			if (AlromexMobileSelfCounterMethods.GetPaymentInformation(
				chart.chartNo, receipt.id,
				 receipt.createdAt.ToShortDateString(),
				receipt.key, pc.SubManagerUserID, receipt.doctorId, ref senddata))
			{
				if (string.IsNullOrEmpty(senddata))
					return null;
				else
				{
					// The receipt and chart objects are set after deserializing, so they replace
					// any values the JSON supplied for them.
					var fee = JsonConvert.DeserializeObject<ReceiveFee>(senddata);
					fee.receipt = receipt;
					fee.chart = chart;
					return fee;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// 수납 대기건들 조회 (여러건)
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="jsDateTime"></param>
		/// <returns></returns>
		public IEnumerable<ReceiveFee> GetFees(Chart chart, DateTime jsDateTime)
		{
			//有可能没收费记录但是有该医生的接待信息
			var receipts = _receiptWorkflow.GetReceipts(chart, jsDateTime).ToList();

			//没收费记录时直接返回空记录
			if (!receipts.Any())
			{
				// With no receipts at all, callers still get one placeholder fee marked as already
				// paid rather than an empty list.
				var fee = CreateEmptyFee(chart, FeeState.FeeAlreadyPaid);
				return new List<ReceiveFee>() { fee };
			}

			// Receipts whose fee could not be fetched are dropped, so the list can be shorter than
			// the receipts, or even empty; in that case no placeholder is added.
			var fees = receipts.Select(receipt => GetFee(chart, receipt)).Where(fee => fee != null).ToList();

			foreach (var ysrfee in fees)
			{
				// Stays Uninsurance unless a receipt or reservation record below supplies a plan.
				var paymentPlan = ZalrarenPaymentType.EnumPaymentPlan.Uninsurance;
				// Looked up by the receipt's creation year, as a string, and the receipt id; when
				// found, its Jkey becomes the receipt's _id.
				var rcp = _zalrarenService.GetZalraRenReceipt(ysrfee.receipt.createdAt.Year.ToString(), ysrfee.receipt.id);
				if (rcp != null)
				{
					ysrfee.receipt._id = rcp.Jkey;
					paymentPlan = rcp.PaymentPlan;
				}

				// When mobile reservation is on, a found reservation overrides both the _id and
				// the payment plan taken from the receipt record.
				if (_optionWorkflow.UseMobileReservation())
				{
					var rsv = _zalrarenService.GetZalraRenRsv(ysrfee.receipt.createdAt.Year.ToString(), ysrfee.receipt.id, chart.chartNo);
					if (rsv != null)
					{
						ysrfee.receipt._id = rsv.Rkey;
						paymentPlan = rsv.PaymentPlan;
					}
				}

				var zalrarenPaymentApprovalExists = false;

				// The approval lookup runs only when an _id is present; receipt.id must then parse
				// as an int, or int.Parse throws.
				if (!string.IsNullOrEmpty(ysrfee.receipt._id))
				{
					zalrarenPaymentApprovalExists = _cardApprovalService.GetZalrarenPaymentApproval(ysrfee.chart.chartNo,
						 PatientClasses.OutPatients,
						ysrfee.receipt.createdAt.Year,
						int.Parse(ysrfee.receipt.id),
						VanTypes.ZalraRen
						) == null ? false : true;
				}

				// The detail bills must be built before the total, which sums them.
				ysrfee.NonTaxableMedicalBill = CreateNonTaxableDetailBill(ysrfee);
				ysrfee.TaxableMedicalBill = CreateTaxableDetailBill(ysrfee);
				ysrfee.TotalPayment = CreateTotalPaymentBill(ysrfee.NonTaxableMedicalBill, ysrfee.TaxableMedicalBill);
				// A true ReceptionDeskPaymentOnly forces PaymentCancelReserved whatever the check
				// type says; null or false falls through to ConvertToFeeState.
				ysrfee.PaymentReadyState = ysrfee.ReceptionDeskPaymentOnly == true ? FeeState.PaymentCancelReserved :
										   ConvertToFeeState(ysrfee.ReceiveFeeCheck);

				//FeeState의 기본 판단기준은 공단 정상수납 여부.
				//공단은 정상수납인데 총금액이 0보다 작은경우(ex.운전자보조) 공단취소진행으로 판단.
				if (ysrfee.PaymentReadyState == FeeState.CorporationReceived)
				{
					// A negative total on either bill turns CorporationReceived into
					// CorporationCancelInProcess; for example, a non-taxable total of -3000 does
					// so. Such fees then pass through DetermineFeeState unchanged.
					if (ysrfee.NonTaxableMedicalBill.TotalAmount < 0 ||
						ysrfee.TaxableMedicalBill.TotalAmount < 0)
						ysrfee.PaymentReadyState = FeeState.CorporationCancelInProcess;
				}

				//공단 판단결과 미결제인경우(공단 미접수)
				//zalraren 결제정보가 저장되어있으면 (공단 or 일반)즉시수납으로 판단.
				ysrfee.PaymentReadyState = DetermineFeeState(ysrfee.PaymentReadyState, paymentPlan, zalrarenPaymentApprovalExists);

				// Nullable flags count only when true; the types are added in a fixed order:
				// Inject, Physic, Exam, Radio.
				var addTypes = new List<TreatmentType>();
				if (ysrfee.HasInjectionOrder == true)
					addTypes.Add(TreatmentType.Inject);

				if (ysrfee.HasPhysicOrder == true)
					addTypes.Add(TreatmentType.Physic);

				if (ysrfee.HasExamOrder == true)
					addTypes.Add(TreatmentType.Exam);

				if (ysrfee.HasRadioOrder == true)
					addTypes.Add(TreatmentType.Radio);

				ysrfee.AdditionTreatments = addTypes.ToArray();
			}

			return fees;
		}

		/// <summary>
		/// 진료비 수납
		/// </summary>
		/// <param name="fee"></param>
		/// <param name="procUserID"></param>
		/// <param name="failMsg"></param>
		/// <returns></returns>
		public bool ReceiveFee(Fee fee, string procUserID, ref string failMsg)
		{
			//string返参
			string senddata = string.Empty;

			// Fails with false, and leaves failMsg untouched, when no PC matches the receipt key.
			var chart = fee.chart;
			var receipt = fee.receipt;
			var pc = _pcService.GetAllPcs().FirstOrDefault(x => x.PcID.ToUpper().Equals(receipt.key.ToUpper()));

			if (pc == null)
			{
				LogService.Instance.Info("진료실PC 정보 없음");
				return false;
			}

			// Card payments sent here are tagged with the ZalraRenLast VAN type; the mobile
			// overload uses ZalraRen.
			string vantype = (int)VanTypes.ZalraRenLast + "";
			string card = fee.cardType;
			// Finds the state-name entry whose value equals fee.paymentState and sends its key as
			// a number; if no entry matches, the default pair's key is sent.
			string PaycontentString = (int)ZalrarenPaymentType.ZalrarenPaymentTypeValue.RefundPaymentStateNames.FirstOrDefault(x => x.Value == fee.paymentState).Key + "";
			string instalPlan = "00";
			// Zero becomes "00"; any other value is sent as plain text, without padding, so 3
			// becomes "3".
			if (!fee.installmentPlan.Equals(0)) instalPlan = fee.installmentPlan + "";

			// Builds 16 positional values joined by SplitChar2, with no trailing separator; the
			// total amount fills both the first and the seventh slot, so the order must match what
			// SetPaymentResult expects.
			var receiveinfo = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}{12}{13}{14}{15}{16}{17}{18}{19}{20}{21}{22}{23}{24}{25}{26}{27}{28}{29}{30}",
				 fee.TotalPayment.TotalAmount,                        //合计	
				 Constants.Literals.Symbols.SplitChar2,
				 card,                                                //카드사
				 Constants.Literals.Symbols.SplitChar2,
				 fee.authorizationNumber,                             //승인번호
				 Constants.Literals.Symbols.SplitChar2,
				 fee.paymentTime.ToString("yyyy-MM-dd"),              //날짜
				 Constants.Literals.Symbols.SplitChar2,
				 fee.paymentTime.ToString("HH:mm:ss.fff"),            //시간
				 Constants.Literals.Symbols.SplitChar2,
				 instalPlan,                                          //開始月
				 Constants.Literals.Symbols.SplitChar2,
				 fee.TotalPayment.TotalAmount,                        //확인金額
				 Constants.Literals.Symbols.SplitChar2,
				 procUserID,                                          //담당자사번
				 Constants.Literals.Symbols.SplitChar2,
				 vantype,                                             //VAN종류
				 Constants.Literals.Symbols.SplitChar2,
				 fee.NonTaxableMedicalBill.TotalAmount,               //비과세금액
				 Constants.Literals.Symbols.SplitChar2,
				 fee.TaxableMedicalBill.TotalAmount,                  //과세금액
				 Constants.Literals.Symbols.SplitChar2,
				 fee.paymentKey,                                      //paymentKey
				 Constants.Literals.Symbols.SplitChar2,
				 fee.cardNumber,                                      //카드번호
				 Constants.Literals.Symbols.SplitChar2,
				 fee.TotalPayment.SupplyAmount,                       //출급액
				 Constants.Literals.Symbols.SplitChar2,
				 fee.TotalPayment.Tax,                                //세금
				 Constants.Literals.Symbols.SplitChar2,
				 PaycontentString);                                   //完了状况

			// On failure, senddata is expected to carry a JSON fee whose ReceiveResult explains
			// why.
			var result = AlromexMobileSelfCounterMethods.SetPaymentResult(
				 chart.chartNo, receipt.id, receipt.createdAt.ToShortDateString(), receipt.key,
				 pc.SubManagerUserID, receipt.doctorId, receiveinfo, ref senddata);

			if (!result)
			{
				// If the reply cannot be turned into a fee, a fixed message is used instead; on
				// success failMsg is left as the caller passed it.
				var receiveFeeDto = JsonConvert.DeserializeObject<ReceiveFee>(senddata);
				failMsg = receiveFeeDto == null ? Constants.Messages.ReceiveFeeMessages.CantGetReceiveFee : receiveFeeDto.ReceiveResult;
			}
			return result;
		}

		/// <summary>
		/// Reports a mobile payment with the same 16-field layout, taking amounts straight from
		/// mobileFee; the caller's transaction ID goes in the paymentKey slot and its status goes
		/// in the last field.
		/// </summary>
		public bool ReceiveFee(MobileFee mobileFee, string procUserID, string ddTransactionId, int status, ref string failMsg)
		{
			//string返参
			string senddata = string.Empty;

			var chart = mobileFee.chart;
			var receipt = mobileFee.receipt;
			var pc = _pcService.GetAllPcs().FirstOrDefault(x => x.PcID.ToUpper().Equals(receipt.key.ToUpper()));

			if (pc == null)
			{
				return false;
			}

			string vantype = (int)VanTypes.ZalraRen + "";
			string card = mobileFee.CardCompanyName;

			// A null approval date leaves the date and time fields empty, since string.Format
			// writes null arguments as empty text.
			DateTime? ApprovalDate = mobileFee.ApprovalDate?.ToLocalTime();

			string instalPlan = "00";
			if (!mobileFee.InstallmentPlan.Equals(0))
				instalPlan = mobileFee.InstallmentPlan + "";

			string vatTypeHe = "";
			// The charge is never split: with zero tax the whole amount is non-taxable, otherwise
			// all of it is taxable. For example, charge 5500 with tax 500 sends "0" and "5500".
			if (mobileFee.Tax.Equals(0))
				vatTypeHe = mobileFee.ChargeAmount + "";
			else
				vatTypeHe = "0";

			string vatTypeHi = "";
			if (mobileFee.Tax.Equals(0))
				vatTypeHi = "0";
			else
				vatTypeHi = mobileFee.ChargeAmount + "";

			string cardNum2 = mobileFee.CardNumber;

			int supAmount = mobileFee.SupplyAmount;
			int surTax = mobileFee.Tax;

			var receiveinfo = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}{12}{13}{14}{15}{16}{17}{18}{19}{20}{21}{22}{23}{24}{25}{26}{27}{28}{29}{30}",
				mobileFee.ChargeAmount,                //合計
				Constants.Literals.Symbols.SplitChar2,
				card,                                  //카드사
				Constants.Literals.Symbols.SplitChar2,
				mobileFee.ApprovalNumber,              //승인번호
				Constants.Literals.Symbols.SplitChar2,
				ApprovalDate?.ToString("yyyy-MM-dd"),           //일자
				Constants.Literals.Symbols.SplitChar2,
				ApprovalDate?.ToString("HH:mm:ss.fff"),         //시간
				Constants.Literals.Symbols.SplitChar2,
				instalPlan,                            //開始月
				Constants.Literals.Symbols.SplitChar2,
				mobileFee.ChargeAmount,                //확인金額
				Constants.Literals.Symbols.SplitChar2,
				procUserID,                            //담당자사번
				Constants.Literals.Symbols.SplitChar2,
				vantype,                               //VAN종류
				Constants.Literals.Symbols.SplitChar2,
				vatTypeHe,                             //비과세금액
				Constants.Literals.Symbols.SplitChar2,
				vatTypeHi,                             //과세금액
				Constants.Literals.Symbols.SplitChar2,
				ddTransactionId,                       //paymentKey
				Constants.Literals.Symbols.SplitChar2,
				cardNum2,                              //카드번호
				Constants.Literals.Symbols.SplitChar2,
				supAmount,                             //출급액
				Constants.Literals.Symbols.SplitChar2,
				surTax,                                //세금
				Constants.Literals.Symbols.SplitChar2,
				status);                              //완료


			// Failure handling mirrors the card overload: failMsg is set only when the call
			// returns false.
			var result = AlromexMobileSelfCounterMethods.SetPaymentResult(
				 chart.chartNo, receipt.id, receipt.createdAt.ToShortDateString(), receipt.key,
				 pc.SubManagerUserID, receipt.doctorId, receiveinfo, ref senddata);
			if (!result)
			{
				var receiveFeeDto = JsonConvert.DeserializeObject<ReceiveFee>(senddata);
				failMsg = receiveFeeDto == null ? Constants.Messages.ReceiveFeeMessages.CantGetReceiveFee : receiveFeeDto.ReceiveResult;
			}
			return result;
		}

		#region "Private Methods"
		/// <summary>
		/// 진료비수납 대기대상 분류 응답으로 진료비 상태 변환(고객관점 상태 변환)
		/// </summary>
		/// <param name="alromexReceiveFeeCheck"></param>
		/// <returns></returns>
		private FeeState ConvertToFeeState(AlromexReceiveFeeCheckTypes alromexReceiveFeeCheck)
		{
			// Two check types, ReceivedOnly and BilledReceivedByDDoc, both map to
			// PaymentCancelReserved; any value not listed becomes Unknown.
			switch (alromexReceiveFeeCheck)
			{
				case AlromexReceiveFeeCheckTypes.CorpReceivablesOnly:   //공단+수납대상
					return FeeState.CorporationReceived;
				case AlromexReceiveFeeCheckTypes.ReceivablesOnly:       //수납대상
					return FeeState.NeedPayment;
				case AlromexReceiveFeeCheckTypes.BilledCorpCanceled:    //청구됨+공단취소
					return FeeState.CorporationCanceled;
				case AlromexReceiveFeeCheckTypes.BilledReceived:        //청구됨+수납됨
					return FeeState.BilledAndReceived;
				case AlromexReceiveFeeCheckTypes.ReceivedOnly:          //수납됨(공단취소대상일 경우)
					return FeeState.PaymentCancelReserved;
				case AlromexReceiveFeeCheckTypes.BilledReceivedByDDoc:  //청구됨+수납됨(디닥완료)
					return FeeState.PaymentCancelReserved;
				case AlromexReceiveFeeCheckTypes.UnPaidOnly:   //미결제대상
					return FeeState.Unpaid;
				case AlromexReceiveFeeCheckTypes.BilledNoReceivablesOnly:  //미결제+청구0원
					return FeeState.NeedPaymentZeroCharge;
				default:
					return FeeState.Unknown;
			}
		}

		/// <summary>
		/// 진료비수납상태 판단
		/// * 공단대상일 경우만 dbdata에서 읽은 paymentPlan(즉시수납, 청구유보)로 최종 판단
		/// </summary>
		/// <param name="feeState"></param>
		/// <param name="paymentPlan"></param>
		/// <returns></returns>
		private FeeState DetermineFeeState(FeeState feeState, ZalrarenPaymentType.EnumPaymentPlan paymentPlan, bool zalrarenPaymentApprovalExists)
		{
			// Only CorporationReceived is refined. An existing card approval takes precedence and
			// yields PaymentCanceled; otherwise a MinistryOfHealthAndWelfare plan yields
			// PaymentReserved.
			if (feeState == FeeState.CorporationReceived)
			{
				if (zalrarenPaymentApprovalExists)
					return FeeState.PaymentCanceled;

				if (paymentPlan == ZalrarenPaymentType.EnumPaymentPlan.MinistryOfHealthAndWelfare)
					return FeeState.PaymentReserved;

				return feeState;
			}

			return feeState;
		}

		/// <summary>
		/// Cancels a card payment using the original trade number found by payment key and yNum,
		/// and maps any unexpected result to SystemError.
		/// </summary>
		public AlromexCancelPaymentResultTypes CancelPayment(Fee fee, string procUserId, ref string failMsg)
		{
			var chart = fee.chart;
			//카드결제 정보 테이블에서 원거래번호 조회
			var tradeNumber = _cardApprovalService.GetZalrarenPaymentApprovalWno(fee.paymentKey, fee.yNum);

			// Same installment rule as for receiving: zero becomes "00", other values are sent
			// unpadded.
			string instalPlan = fee.installmentPlan.Equals(0) ? "00" : fee.installmentPlan.ToString();

			// Nine values, each followed by SplitChar2, including after the last one. The time is
			// the TimeSpan's default text, for example "14:05:09.1230000", not the "HH:mm:ss.fff"
			// format used when receiving.
			var cancelpaymentinfo = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}{12}{13}{14}{15}{16}{17}",
				chart.chartNo,                               //수속번호
				Constants.Literals.Symbols.SplitChar2,
				tradeNumber,                                 //거래번호
				Constants.Literals.Symbols.SplitChar2,
				fee.authorizationNumber,                     //원거래번호
				Constants.Literals.Symbols.SplitChar2,
				fee.paymentTime.ToString("yyyy-MM-dd"),      //날짜
				Constants.Literals.Symbols.SplitChar2,
				fee.paymentTime.TimeOfDay, //시간
				Constants.Literals.Symbols.SplitChar2,
				instalPlan,                                  //開始月
				Constants.Literals.Symbols.SplitChar2,
				fee.TotalPayment.TotalAmount,
				Constants.Literals.Symbols.SplitChar2,
				fee.cardType,                                //카드사
				Constants.Literals.Symbols.SplitChar2,
				fee.yNum,
				Constants.Literals.Symbols.SplitChar2);

			var outMsg = string.Empty;
			// Without the taxable-item schema, no external call is made, so SystemError is
			// returned and failMsg is set to empty.
			var resultType = AlromexCancelPaymentResultTypes.SystemError;
			if (_dbSchemaService.TaxableItemSchemaExists())
			{
				resultType = AlromexMobileSelfCounterMethods.CancelPayment(chart.chartNo, cancelpaymentinfo, procUserId, ref outMsg);
			}
			failMsg = outMsg;

			// Relies on enum order: any result numerically above PaymentCanceledAlready is
			// reported as SystemError.
			if ((int)resultType > (int)AlromexCancelPaymentResultTypes.PaymentCanceledAlready)
				resultType = AlromexCancelPaymentResultTypes.SystemError;

			return resultType;
		}

		/// <summary>
		/// Cancels a payment sent with the ZalraRenLast VAN type; unlike CancelPayment, there is no
		/// schema check and the result is returned without being remapped.
		/// </summary>
		public AlromexCancelPaymentResultTypes CancelLastPayment(Fee fee, string procUserId, ref string failMsg)
		{
			var chart = fee.chart;

			//카드결제 정보 테이블에서 원거래번호 조회
			var cardinfo = _cardApprovalService.GetZalrarenPaymentApproval(
				 fee.paymentTime, fee.paymentTime, fee.chart.chartNo, fee.authorizationNumber)
				 .Where(x => x.CardCompanyName == fee.cardType && x.HospitalNo == fee.yNum && x.VanMode == VanTypes.ZalraRenLast)
				 .FirstOrDefault();

			// Searches approvals with both ends of the time range set to paymentTime, and keeps
			// the first match on card company, hospital number and VAN mode; with no match, the
			// trade number sent is 0.
			var tradeNumber = cardinfo?.Wno ?? 0;
			var instalPlan = fee.installmentPlan.Equals(0) ? "00" : fee.installmentPlan.ToString();

			var cancelpaymentinfo = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}{12}{13}{14}{15}{16}{17}",
				chart.chartNo,                               //수속번호
				Constants.Literals.Symbols.SplitChar2,
				tradeNumber,                                 //거래번호
				Constants.Literals.Symbols.SplitChar2,
				fee.authorizationNumber,                     //원거래번호
				Constants.Literals.Symbols.SplitChar2,
				fee.paymentTime.ToString("yyyy-MM-dd"),      //날짜
				Constants.Literals.Symbols.SplitChar2,
				fee.paymentTime.TimeOfDay,                   //시간
				Constants.Literals.Symbols.SplitChar2,
				instalPlan,                                  //開始月
				Constants.Literals.Symbols.SplitChar2,
				fee.TotalPayment.TotalAmount,
				Constants.Literals.Symbols.SplitChar2,
				fee.cardType,                                //카드사
				Constants.Literals.Symbols.SplitChar2,
				fee.yNum,
				Constants.Literals.Symbols.SplitChar2);

			var outMsg = string.Empty;
			// The message is copied to failMsg whatever the result.
			var resultType = AlromexMobileSelfCounterMethods.CancelLastPayment(chart.chartNo, cancelpaymentinfo, procUserId, ref outMsg);

			failMsg = outMsg;
			return resultType;
		}
		#endregion
	}
}
