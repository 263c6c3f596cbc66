using System;

namespace DRAVEVIO.DataTransferObjects
{
    /// <summary>
    /// DTO for workflow configuration. Can be used to construct a workflow node tree.
    /// </summary>
    public class WorkflowConfigurationDTO : BaseDTO
    {
        ///<summary>
        /// ID of workflow.
        ///</summary>
        public int WorkflowID { get; set; }

        ///<summary>
        /// User friendly name of workflow.
        ///</summary>
        public String WorkflowName { get; set; }

        ///<summary>
        /// An empty workflow node that does nothing.
        ///</summary>
        public WorkflowNodeDTO ParentNode { get; set; }

        ///<summary>
        /// Workflow to be called by a given node in a workflow. Must be matched with a different WorkflowID (WorkflowConfigurationDTO).
        ///</summary>
        public String ChildWorkflowName { get; set; }
    }
}
