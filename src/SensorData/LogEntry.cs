
/*
 * Stores a log entry's code and data value as untyped objects, and can duplicate an entry.
 */
namespace CyveVo.SensorData
{
  public class LogEntry
  {
    public object entryCode;
    public object dataValue=0;//此值為無效值，在已接收完SensorData後，所有的LogEntry.dataValue值均需被更新

    public LogEntry(object code)
    {
      entryCode = code;
      dataValue = 0;
    }
    public LogEntry(object code, object data)
    {
      this.entryCode = code;
      this.dataValue = data;
    }
    /// <summary>
    /// Shallow copy: the new entry shares the same code and value object references.
    /// </summary>
    public LogEntry Copy()
    {
      return new LogEntry(entryCode, dataValue);
    }
  }
}
