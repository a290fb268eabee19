/*
 * Declares two parameterless workflow steps, each reporting a ToolExecutionResultTypes value.
 */
using AlromexKiosk_Manager_Common.CommonType;

namespace PelneZa.Workflow.Base
{
    public interface IModuleSettingWorkflow
    {
        ToolExecutionResultTypes ExecuteTool();
        ToolExecutionResultTypes ChangeSchemaAndFillTable();
    }
}
