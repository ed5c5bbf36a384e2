namespace BRARENEX.Workflow.Apis.Models.Virtualization
{
    /// <summary>
    /// VirtualMachine State
    /// </summary>
    public enum VirtualMachineStateDto
    {
        /// <summary>
        /// Virtual machine is deleted
        /// </summary>
        Deleted = 32775,
        /// <summary>
        /// Virtual machine is being migrated to another host
        /// </summary>
        Migrating = 32772,
        /// <summary>
        /// Virtual machine is turned off
        /// </summary>
        Off = 3,
        /// <summary>
        /// Virtual machine is paused
        /// </summary>
        Paused = 32768,
        /// <summary>
        /// Virtual machine is being paused
        /// </summary>
        Pausing = 32776,
        /// <summary>
        /// Virtual machine is reset
        /// </summary>
        Reset = 10,
        /// <summary>
        /// Virtual machine is suspended
        /// </summary>
        Suspended = 32769,
        /// <summary>
        /// Virtual machine is being saved
        /// </summary>
        Saving = 32773,
        /// <summary>
        /// Virtual machine has completed saving
        /// </summary>
        Saved = 6,
        /// <summary>
        /// Virtual machine is taking a snapshot
        /// </summary>
        Snapshotting = 32771,
        /// <summary>
        /// Virtual machine is turned on
        /// </summary>
        Started = 2,
        /// <summary>
        /// Virtual machine is being started
        /// </summary>
        Starting = 32770,
        /// <summary>
        /// Virtual machine is being stopped
        /// </summary>
        Stopping = 32774,
        /// <summary>
        /// Virtual machine state is unknown
        /// </summary>
        Unknown = 0,
    }
}
