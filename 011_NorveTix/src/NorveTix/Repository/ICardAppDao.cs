/*
 * Data access contract for CardApp records: list them by date range, optionally filtered by a VAN
 * type number, plus update, delete and three insert variants taking tax or kiosk VAN options, each
 * returning an int.
 */
using LanmeVia.CommonType;
using NorveTix.Model;
using NorveTix.Repository.Base;
using System;
using System.Collections.Generic;

namespace NorveTix.Repository {
    public interface ICardAppDao : IDao {
        IEnumerable<CardApp> GetCardApps(DateTime begin, DateTime end);
        IEnumerable<CardApp> GetCardAppsByKiosk(DateTime begin, DateTime end, int vanType);
        void Update(CardApp entity);
        int Insert(CardApp entity);
        int InsertWithKioskAppInfo(CardApp entity, bool taxExist, int kioskVanType);
        int Insert(CardApp entity, bool taxExist);
        void Delete(CardApp entity);
    }
}
