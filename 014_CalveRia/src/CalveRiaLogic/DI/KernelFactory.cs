/*
 * Builds one shared Ninject kernel from three binding modules (data access, services and
 * workflows) and hands out resolved objects wrapped in a tracing proxy. Each public GetInstance
 * overload asks the kernel for T. Some overloads filter by binding name, some pass a constructor
 * argument, and some do both. The result then goes through Create, so callers get TraceProxy's
 * transparent proxy rather than the bound object itself. No binding sets a scope, so Ninject's
 * default transient scope applies and each call builds a fresh object graph.
 */
using Ninject;
using Ninject.Modules;
using Ninject.Parameters;
using Ninject.Planning.Bindings;
using System.Runtime.Remoting.Proxies;
using LanmeVia.Proxy;


using CalveRia.Service.Base;
using CalveRia.Service;
using CalveRia.Workflow.Base;
using CalveRia.Workflow;


using NorveTix.Repository;
using CydeDex.Repository;


namespace CalveRia.DI
{
    public class KernelFactory
    {
        /// <summary>
        /// Set once by the static constructor and shared by every overload; it is never replaced
        /// afterwards.
        /// </summary>
        private static readonly IKernel Kernel;

        static KernelFactory()
        {
            // The static constructor runs before the first member access, so the modules are
            // loaded before any resolution. If a module's Load throws, every later use of this
            // class fails with TypeInitializationException.
            Kernel = new StandardKernel(new DaoNinjectModule(), new ServiceNinjectModule(), new WorkflowNinjectModule());
        }

        public static T GetInstance<T>()
        {
            // An unnamed binding has a null name, so this constraint picks the unnamed bindings.
            // Every binding in the modules below is unnamed; for example, IPatientService resolves
            // to PatientService.
            return Create(Kernel.Get<T>(m => m.Name == null));
        }

        public static T GetInstance<T>(string name)
        {
            // Only a binding registered under exactly this name matches. None of the modules below
            // give their bindings a name.
            return Create(Kernel.Get<T>(m => m.Name == name));
        }

        public static T GetInstance<T>(IParameter parameter)
        {
            // No name constraint is applied here; the parameter is simply handed to activation of
            // whichever binding matches T.
            return Create(Kernel.Get<T>(parameter));
        }

        public static T GetInstance<T>(string name, IParameter parameter)
        {
            return Create(Kernel.Get<T>(name, parameter));
        }

        public static T GetInstance<T>(string parameterName, string parameterValue)
        {
            // For example, GetInstance<IX>("connStr", "abc") gives "abc" to a constructor
            // parameter named connStr on the bound implementation.
            return Create(Kernel.Get<T>(GetParameter(parameterName, parameterValue)));
        }

        public static T GetInstance<T>(string name, string parameterName, string parameterValue)
        {
            return Create(Kernel.Get<T>(name, GetParameter(parameterName, parameterValue)));
        }

        public static IParameter GetParameter(string parameterName, string parameterValue)
        {
            // ConstructorArgument matches by parameter name, so parameterName must equal the
            // constructor parameter's declared name. The value is always passed as a string.
            return new ConstructorArgument(parameterName, parameterValue);
        }

        private static T Create<T>(T instance)
        {
            // GetTransparentProxy returns the RealProxy's transparent proxy, so calls made by the
            // caller go through TraceProxy's Invoke instead of straight to instance.
            return (T)new TraceProxy<T>(instance).GetTransparentProxy();
        }

        #region SubClasses
        private class DaoNinjectModule : NinjectModule
        {
            /// <summary>
            /// Maps each data-access interface to one implementation. Because all three modules
            /// share the kernel, services and workflows can receive these through constructor
            /// injection.
            /// </summary>
            public override void Load()
            {

                // Dao
                Bind<ISysColumnDao>().To<SysColumnDao>();
                Bind<ICardAppDao>().To<CardAppDao>();
                Bind<ICardPaymentDao>().To<CardPaymentDao>();
                Bind<IZalraRenKeyToCnoDao>().To<ZalraRenKeyToCnoDao>();
                Bind<IZalraRenReceiptDao>().To<ZalraRenReceiptDao>();
                Bind<IZalraRenRsvDao>().To<ZalraRenRsvDao>();
                Bind<IZalraRenJupsuPcDao>().To<ZalraRenJupsuPcDao>();
                Bind<IZalraRenWaitStateDao>().To<ZalraRenWaitStateDao>();
                Bind<IHosInfoDao>().To<HosInfoDao>();
                Bind<IFOptionDao>().To<FOptionDao>();
                Bind<IJsDao>().To<JsDao>();
                Bind<IPatientDao>().To<PatientDao>();
                Bind<IPatient1Dao>().To<Patient1Dao>();
                Bind<IPatientHistoryDao>().To<PatientHistoryDao>();
                Bind<IPcInfoDao>().To<PcInfoDao>();
                Bind<IRouteDao>().To<RouteDao>();
                Bind<IRouteEtcDao>().To<RouteEtcDao>();
                Bind<ISchedDao>().To<SchedDao>();
                Bind<ITmpCnoDao>().To<TmpCnoDao>();
                Bind<IApprovalLinkDao>().To<ApprovalLinkDao>();
                Bind<IBillDao>().To<BillDao>();
                Bind<ICertificateInfoDao>().To<CertificateInfoDao>();
                Bind<IZalraRenRsvTokenDao>().To<ZalraRenRsvTokenDao>();
                Bind<ICertificationHistoryDao>().To<CertificationHistoryDao>();

            }
        }

        private class ServiceNinjectModule : NinjectModule
        {
            /// <summary>
            /// Service bindings sit in the same kernel as the data-access bindings, so a service
            /// constructor can depend on any of them.
            /// </summary>
            public override void Load()
            {
                //Service
                Bind<ICardApprovalService>().To<CardApprovalService>();
                Bind<IZalraRenService>().To<ZalraRenService>();
                Bind<IEncounterService>().To<EncounterService>();
                Bind<IHospitalService>().To<HospitalService>();
                Bind<IOptionService>().To<OptionService>();
                Bind<IPatientService>().To<PatientService>();
                Bind<IPcService>().To<PcService>();
                Bind<IRouteService>().To<RouteService>();
                Bind<ISchedService>().To<SchedService>();
                Bind<IDBSchemaService>().To<DBSchemaService>();
                Bind<IPatientHistoryService>().To<PatientHistoryService>();
                Bind<IApprovalLinkService>().To<ApprovalLinkService>();
                Bind<IBillService>().To<BillService>();
                Bind<ICertificateService>().To<CertificateService>();
                Bind<ICertificationHistoryService>().To<CertificationHistoryService>();

            }
        }

        private class WorkflowNinjectModule : NinjectModule
        {
            /// <summary>
            /// Workflow bindings can likewise depend on the service and data-access bindings
            /// registered in the other two modules.
            /// </summary>
            public override void Load()
            {
                //Workflow
                Bind<ICardApprovalWorkflow>().To<CardApprovalWorkflow>();
                Bind<IHospitalInfoWorkflow>().To<HospitalInfoWorkflow>();
                Bind<IPrintWorkflow>().To<PrintWorkflow>();
                Bind<IReceiptWorkflow>().To<ReceiptWorkflow>();
                Bind<IReceiveFeeWorkflow>().To<ReceiveFeeWorkflow>();
                Bind<IOptionWorkflow>().To<OptionWorkflow>();
                Bind<IGnNetWorkflow>().To<GnNetWorkflow>();
            }
        }
        #endregion
    }
}
