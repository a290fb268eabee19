/*
 * Builds one shared Ninject kernel from three private modules that bind DAO, service and workflow
 * interfaces to implementations. Static GetInstance overloads resolve from that kernel, optionally
 * by binding name or with a constructor argument. Each overload then passes the result through
 * Create, which wraps it in a TraceProxy, so callers receive the proxy instead of the bound
 * object.
 */
using Ninject;
using Ninject.Modules;
using Ninject.Parameters;
using Ninject.Planning.Bindings;
using PelneZa.Service;
using PelneZa.Service.Base;
using PelneZa.Workflow;
using PelneZa.Workflow.Base;
using AlromexKiosk_Manager_Common.Proxy;
using TorreLio.Dapper.Repository;
using TorreLio.Repository;

namespace PelneZa.DI
{
    public class KernelFactory
    {
        /// <summary>
        /// Created once, when the class is first used; every GetInstance call resolves from this
        /// one kernel.
        /// </summary>
        private static readonly IKernel Kernel = new StandardKernel(
            new DaoNinjectModule(),
            new ServiceNinjectModule(),
            new WorkflowNinjectModule()
        );

        public static T GetInstance<T>()
        {
            // Matches only unnamed bindings. All bindings in the modules below have no name, so
            // every bound interface resolves here.
            return Create<T>(Kernel.Get<T>(m => m.Name == null));
        }

        public static T GetInstance<T>(string name)
        {
            return Create<T>(Kernel.Get<T>(m => m.Name == name));
        }

        public static T GetInstance<T>(IParameter parameter)
        {
            // No name constraint is applied, so any binding for T can match.
            return Create<T>(Kernel.Get<T>(parameter));
        }

        public static T GetInstance<T>(string name, IParameter parameter)
        {
            return Create<T>(Kernel.Get<T>(name, parameter));
        }

        public static T GetInstance<T>(string parameterName, string parameterValue)
        {
            // GetParameter builds the argument, so the string value reaches the implementation's
            // constructor parameter with that name.
            return Create<T>(Kernel.Get<T>(GetParameter(parameterName, parameterValue)));
        }

        public static T GetInstance<T>(string name, string parameterName, string parameterValue)
        {
            return Create<T>(Kernel.Get<T>(name, GetParameter(parameterName, parameterValue)));
        }

        public static IParameter GetParameter(string parameterName, string parameterValue)
        {
            // ConstructorArgument matches by parameter name, and the value is always passed as a
            // string.
            return new Ninject.Parameters.ConstructorArgument(parameterName, parameterValue);
        }

        private static T Create<T>(T instance)
        {
            // Every instance this class returns goes through here, and the cast needs the
            // transparent proxy to be usable as T.
            return (T)new TraceProxy<T>(instance).GetTransparentProxy();
        }

        private class DaoNinjectModule : NinjectModule
        {
            public override void Load()
            {
                // These bindings use Ninject's default transient scope, so each resolution creates
                // a new implementation object.
                this.Bind<ISettingDao>().To<SettingDao>();
                this.Bind<IJinryosilInfoDao>().To<JinryosilInfoDao>();
                this.Bind<IHomeSettingDao>().To<HomeSettingDao>();
                this.Bind<IHomeSettingInfoDao>().To<HomeSettingInfoDao>();
                this.Bind<IQuestionnaireDao>().To<QuestionnaireDao>();
                this.Bind<IQuestionBundleDao>().To<QuestionBundleDao>();
                this.Bind<IQuestionAnswerDao>().To<QuestionAnswerDao>();
                this.Bind<IModuleSettingDao>().To<ModuleSettingDao>();
                this.Bind<ISysTableDao>().To<SysTableDao>();
                this.Bind<IUserInfoDataDao>().To<UserInfoDataDao>();
            }
        }

        private class ServiceNinjectModule : NinjectModule
        {
            public override void Load()
            {
                this.Bind<ISettingService>().To<SettingService>();
                this.Bind<IJinryosilInfoService>().To<JinryosilInfoService>();
                this.Bind<IHomeSettingService>().To<HomeSettingService>();
                this.Bind<IHomeSettingInfoService>().To<HomeSettingInfoService>();
                this.Bind<IQuestionnaireService>().To<QuestionnaireService>();
                this.Bind<IQuestionBundleService>().To<QuestionBundleService>();
                // The implementation name differs from the interface it serves.
                this.Bind<IQuestionAnswerService>().To<QuestionnaireAnswerService>();
                this.Bind<IModuleSettingService>().To<ModuleSettingService>();
                this.Bind<IUserInfoDataService>().To<UserInfoDataService>();
            }
        }

        private class WorkflowNinjectModule : NinjectModule
        {
            public override void Load()
            {
                this.Bind<IModuleSettingWorkflow>().To<ModuleSettingWorkflow>();
            }
        }
    }
}
