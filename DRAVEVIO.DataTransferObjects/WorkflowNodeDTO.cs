using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects
{
    /// <summary>
    /// DTO for workflow node.
    /// </summary>
    public class WorkflowNodeDTO: BaseDTO
    {
        ///<summary>
        /// ID of workflow node.
        ///</summary>
        public int NodeID { get; set; }

        ///<summary>
        /// User friendly name of workflow node.
        ///</summary>
        public String NodeName { get; set; }

        ///<summary>
        /// ID of workflow node execution type.
        ///</summary>
        public int ExecutionTypeID { get; set; }

        ///<summary>
        /// Name of task method to execute for a node.
        ///</summary>
        public String ExecutionMethod { get; set; }

        ///<summary>
        /// Set to true if node executiom should be skipped on error.
        ///</summary>
        public bool IsSkipOnError { get; set; }

        ///<summary>
        /// Method configuration values of a given task method for a node.
        ///</summary>
        public IList<KeyValuePair<String, Object>> MethodConfiguration { get; set; }

        ///<summary>
        /// List of child nodes of a given node.
        ///</summary>
        public IList<WorkflowNodeDTO> ChildNodes { get; set; }

        ///<summary>
        /// Set to true if node should be enabled.
        ///</summary>
        public bool IsEnabled { get; set; }
    }
}
