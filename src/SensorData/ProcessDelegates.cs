/*
 * Delegate types for reporting a process's completion and its progress text.
 */
namespace CyveVo.SensorData
{
    public delegate void ProcessComplete();
    public delegate void ProcessUpdate(string message);
}
