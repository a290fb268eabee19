/*
 * Synchronizes a reservation's user and family-member identifiers from a remote API into local
 * storage, and fetches reservations either locally or from the API. Both API paths load an access
 * token first, call the web service with the reception id, and deserialize its string result as
 * JSON. The sync path reads the local record, queries the API, and writes the ids back through the
 * service. Each logging method wraps its work in Begin/End log lines via a finally block, so End
 * is written on every exit.
 */
using DalviVia.Model;
using DalviVia.Model.ZalrarenReservation;
using DalviVia.Service;
using DalviVia.WebService;
using Newtonsoft.Json;
using System;
using System.Reflection;
using YsrAuthDataLoader;

namespace DalviVia
{
    public class ZalrarenReservationWork
    {
        private readonly ZalrarenReservationService _zalrarenReservationService;
        private readonly ZalrarenReservationWebService _zalrarenReservationWebService;

        public ZalrarenReservationWork()
        {
            _zalrarenReservationService = new ZalrarenReservationService();
            _zalrarenReservationWebService = new ZalrarenReservationWebService();
        }
        /// <summary>
        /// 아이디 조회
        /// </summary>
        public bool SyncZalrarenId(string receptionId)
        {
            LogService.Instance.WriteLog("Begin " + GetType().FullName + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                ZalrarenReservation reservation = _zalrarenReservationService.GetZalrarenReservation(receptionId);
                // A local record that already has a user id is written back unchanged before the
                // API is consulted.
                if (!string.IsNullOrEmpty(reservation.userId))
                {
                    _zalrarenReservationService.UpdateZalrarenId(reservation);
                }
                ZalrarenReservation dRes = null;
                try
                {
                    var access_token = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();

                    dRes = JsonConvert.DeserializeObject<ZalrarenReservation>(_zalrarenReservationWebService.GetZalrarenReservation(access_token, receptionId).ToString());
                    // When the API returns no user id, the local record is left as it was and the
                    // call still counts as success.
                    if (string.IsNullOrEmpty(dRes.userId))
                    {
                        return true;
                    }
                    reservation.userId = dRes.userId;
                    // An empty or missing family member id is stored as the literal text "null",
                    // e.g. "" becomes "null".
                    reservation.familyMemberId = string.IsNullOrEmpty(dRes.familyMemberId) ? "null" : dRes.familyMemberId;
                    _zalrarenReservationService.UpdateZalrarenId(reservation);
                    return true;
                }
                catch (Exception ex)
                {
                    // Only failures in token loading, the API call, deserialization or the later
                    // update land here; an exception from the local lookup or the first update
                    // propagates to the caller.
                    LogService.Instance.WriteLog("Error :" + Environment.NewLine + ex.Message);
                    return false;
                }
            }
            finally
            {
                LogService.Instance.WriteLog("End " + GetType().FullName + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        public ZalrarenReservation GetReservation(string receptionId)
        {
            return _zalrarenReservationService.GetZalrarenReservation(receptionId);
        }

        public ZalrarenReservation GetReservationFromServer(string receptionId)
        {
            LogService.Instance.WriteLog("Begin " + GetType().FullName + "." + MethodBase.GetCurrentMethod().Name);
            ZalrarenReservation reservation = null;
            try
            {

                var access_token = YsrAuthDataLoader.YsrAuthDataLoader.LoadAccessToken();
                //예약상세
                reservation = JsonConvert.DeserializeObject<ZalrarenReservation>(_zalrarenReservationWebService.GetZalrarenReservation(access_token, receptionId).ToString());
                LogService.Instance.WriteLog("Zalraren API Response : Success" + Environment.NewLine + reservation.ToString());
                return reservation;
            }
            catch (Exception e)
            {
                ZalrarenApiErrorResponse errorResponse;
                try
                {
                    // The exception message is tried as an API error JSON body; anything
                    // unparsable is wrapped as a plain message instead.
                    errorResponse = JsonConvert.DeserializeObject<ZalrarenApiErrorResponse>(e.Message);
                }
                catch
                {
                    errorResponse = new ZalrarenApiErrorResponse();
                    errorResponse.error = new ZalrarenApiErrorResponseBody();
                    errorResponse.error.message = e.Message;
                }
                LogService.Instance.WriteLog("Zalraren API Response : Error" + Environment.NewLine + JsonConvert.SerializeObject(errorResponse));
                // Callers get an empty reservation rather than null, so the failure shows only in
                // the log.
                return new ZalrarenReservation();
            }
            finally
            {
                LogService.Instance.WriteLog("End " + GetType().FullName + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

    }
}
