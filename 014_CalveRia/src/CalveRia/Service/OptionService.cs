/*
 * Loads and saves option records by mapping between Model.Option and the stored FOption type.
 * Saving is driven by the option's Status: the value picks insert, update or delete, and
 * afterwards the status is set to Valid so the same object does not trigger the write again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorveTix.Repository;
using LanmeVia.CommonType;
using NorveTix.Model;

using CalveRia.DI;
using CalveRia.Service.Base;
using AutoMapper;
using CalveRia.AutoMapperProfile;

namespace CalveRia.Service
{
    public class OptionService : IOptionService
    {
        private readonly IFOptionDao _daoFOption = KernelFactory.GetInstance<IFOptionDao>();
        private readonly Mapper optionMapper = new Mapper(new MapperConfiguration(cfg => cfg.AddProfile<OptionProfile>()));
        public IEnumerable<Model.Option> GetOptions()
        {
            return _daoFOption.GetAll().Select(src => optionMapper.Map<Model.Option>(src));
        }

        public Model.Option GetOption(string room, string user, string sect)
        {
            var option = _daoFOption.Get(room, user, sect);
            return optionMapper.Map<Model.Option>(option);
        }

        public void SaveOption(Model.Option option)
        {
            // A null option is ignored without error.
            if (option != null)
            {
                switch (option.Status)
                {
                    case ItemStatus.New:
                        _daoFOption.Insert(optionMapper.Map<FOption>(option));
                        break;
                    case ItemStatus.Modify:
                        _daoFOption.Update(optionMapper.Map<FOption>(option));
                        break;
                    case ItemStatus.Delete:
                        _daoFOption.Delete(optionMapper.Map<FOption>(option));
                        break;
                    // Valid means nothing is pending, so no DAO call is made and the reset below
                    // leaves the value as it was.
                    case ItemStatus.Valid:
                        break;
                    default:
                        // Any other status throws before the reset below, so the option keeps its
                        // status.
                        throw new ArgumentOutOfRangeException();
                }

                option.Status = ItemStatus.Valid;
            }
        }

        /// <summary>
        /// Deletes whatever Status the option carries, and leaves Status unchanged.
        /// </summary>
        public void DeleteOption(Model.Option option)
        {
            var m = optionMapper.Map<FOption>(option);
            _daoFOption.Delete(m);
        }
    }
}
