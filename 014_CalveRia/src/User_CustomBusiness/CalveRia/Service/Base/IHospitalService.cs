/*
 * Contract for reading one Hospital by ID, or all of them.
 */
using System.Collections.Generic;
using QuadeRo.EMRModel;

namespace CalveRia.Service.Base
{
    public interface IHospitalService
    {
        Hospital Get(string hospitalID);
        IEnumerable<Hospital> GetAll();
    }
}
