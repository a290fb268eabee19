/*
 * Reports whether mobile receipt and mobile reservation are enabled by reading options identified
 * by three key strings. Each returns true only when the option exists and its Value equals
 * Constants.Literals.Symbols.StringOne. Errors are logged and rethrown, so callers must handle
 * them.
 */
using System;
using CalveRia.Model;
using CalveRia.DI;
using CalveRia.Service.Base;
using CalveRia.Workflow.Base;
using LanmeVia.Constant;
using LanmeVia.Log;

namespace CalveRia.Workflow
{
    public class OptionWorkflow : IOptionWorkflow
    {
        private readonly IOptionService _optionService = KernelFactory.GetInstance<IOptionService>();

        public bool UseMobileReceipt()
        {
            try
            {
                Option option = _optionService.GetOption("FINALE",
                    "FINALE",
                    "USE ZALRAREN");

                // A missing option means false, but an existing option whose Value is null throws
                // here, is logged and is rethrown.
                return option != null && option.Value.Equals(Constants.Literals.Symbols.StringOne);
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message);
                // The bare throw keeps the original stack trace.
                throw;
            }
        }

        public bool UseMobileReservation()
        {
            try
            {
                Option option = _optionService.GetOption("FINALE",
                    "FINALE",
                    "USE ZALRAREN RSV");

                return option != null && option.Value.Equals(Constants.Literals.Symbols.StringOne);
            }
            catch (Exception ex)
            {
                // Unlike UseMobileReceipt, this call passes the exception object to the logger
                // along with its message.
                LogService.Instance.Error(ex.Message, ex);
                throw;
            }
        }
    }
}
