/*
 * Reads and saves CardPayment rows through a CardPaymentDao owned by the service. Lookups by
 * numeric id or by ddTransactionId return the first match, or the default when nothing matches.
 */
using System.Linq;
using DalviVia.Dao;
using DalviVia.Dao.Model;

namespace DalviVia.Service
{
    public class CardPaymentService
    {
        private readonly CardPaymentDao _cardPaymentDao;

        public CardPaymentService()
        {
            _cardPaymentDao = new CardPaymentDao();
        }

        public CardPayment GetCardPayment(long id)
        {
            return _cardPaymentDao.Get(id).FirstOrDefault();
        }

        public CardPayment GetCardPayment(string ddTransactionId)
        {
            return _cardPaymentDao.Get(ddTransactionId).FirstOrDefault();
        }

        public bool SaveCardPayment(CardPayment target)
        {
            // An Id below 1 marks an unsaved record, which is inserted. A positive id from the DAO
            // is written back, so a later save updates the record instead of inserting it again. A
            // non-positive id means failure and leaves Id unchanged. Existing records are updated
            // and always reported as successful.
            if (target.Id < 1)
            {
                var id = _cardPaymentDao.Insert(target);
                if (id > 0)
                {
                    target.Id = id;
                }
                return id > 0;
            }
            else
            {
                _cardPaymentDao.Update(target);
                return true;
            }
        }
    }
}
