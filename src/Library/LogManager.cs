/*
 * Collects station alert codes from download runs and turns each into a prefixed trace line. For
 * some codes it also builds a comma separated alert record and keeps it in a shared queue. That
 * queue is emailed together with a fresh database scan of battery voltages and last download
 * times. A 20 second timer decides when to send: either at a set hour and minute (optionally on
 * one weekday) or after a count of hour changes. After each processed batch a new thread writes
 * the queue to a file, and the constructors read that file back so queued alerts survive a
 * restart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using CyveVo.SensorData;
using System.IO;
using System.Timers;
using System.Threading;

namespace CyveVo.Library
{
	public class LogManager
	{
		private EmailEngine emailEngine;
		/// <summary>
		/// Fires every 20 s on a pool thread; logTimer_Elapsed switches it off while a send runs so
		/// ticks do not overlap a slow email.
		/// </summary>
		private System.Timers.Timer logTimer;
		/// <summary>
		/// Created unstarted so the first wait loop in the Process methods passes at once; a
		/// finished Thread cannot be restarted, so every save gets a new one.
		/// </summary>
		private Thread saveLogThread;
		/// <summary>
		/// Null when built with the parameterless constructor, in which case WriteToDebugLog drops
		/// every trace line.
		/// </summary>
		private System.Diagnostics.TraceListener debugListener;

		public bool SendViaEmail=false;
		public bool SendByDayTime=false;
		public bool SendGeneralWithError=false;
		/// <summary>
		/// Built from the working directory at construction time, so a later change of directory
		/// still uses this path.
		/// </summary>
		string logSaveFile = Environment.CurrentDirectory + "\\logManager.log";
		public string emailSendAddress=null;
		public string emailSubjectName=Environment.MachineName;
		public int maxWarningLogs=3;
		public int hoursBetweenEmails=24;
		/// <summary>
		/// Hour changes counted since the last interval send; compared with hoursBetweenEmails in
		/// logTimer_Elapsed.
		/// </summary>
		private int hourCount=0;
		/// <summary>
		/// Last clock hour counted; starting at 0 means the first tick after a mid-day start
		/// already counts one change.
		/// </summary>
		private int lastHour=0;
		/// <summary>
		/// Without a call to SetEmailSendTime the day/time send happens at 00:00.
		/// </summary>
		private int hourToSend=0;
		private int minToSend=0;
        /// <summary>
        /// -1 means any day; 1 to 7 are Monday to Sunday, the same numbering CheckSendTime derives
        /// from DayOfWeek.
        /// </summary>
        private int dayToSend = -1;
		/// <summary>
		/// MinValue lets the first matching minute send, since the gap to it is far over 60 s.
		/// </summary>
		private DateTime lastSendTime = DateTime.MinValue;
		/// <summary>
		/// Null until the first interval send sets it; while null SendLogContents uses a fixed
		/// general subject.
		/// </summary>
		private string emailSubject=null;
		public int maxStationDownloadHoursOut=6;
		public double lowBattThreshold=11.0;
		public double maxCyvevoPulseCount=3000;
		private List<int> stationCounter=new List<int>();
		/// <summary>
		/// Queue of CSV alert records waiting to be emailed; it is also the lock object that guards
		/// itself across the processing, save and timer threads.
		/// </summary>
		private List<string> EmailMessageList = new List<string>();

		// Create Log - default with no debug Trace
		public LogManager()
		{
			
            // 20000 ms interval, so the first tick can only come 20 s after this start.
            logTimer = new System.Timers.Timer(20000);
			logTimer.Elapsed += new System.Timers.ElapsedEventHandler(logTimer_Elapsed);
			logTimer.Start();	
			
			saveLogThread= new Thread(new ThreadStart(SaveLogContents));
			// Reloading the previous run's file refills the queue, so alerts not yet emailed
			// before shutdown go out with the next email.
			LoadSaveLogContents();
			
		}

		// Create debug Log with ref to Debug
		public LogManager(System.Diagnostics.TraceListener listener)
		{
			// Every trace line goes to this listener, prefixed with "$".
			debugListener=listener;
			logTimer = new System.Timers.Timer(20000);
			logTimer.Elapsed += new System.Timers.ElapsedEventHandler(logTimer_Elapsed);
			logTimer.Start();
			
			saveLogThread= new Thread(new ThreadStart(SaveLogContents));
			LoadSaveLogContents();
		}

		/// <summary>
		/// Splits on colon and space: "8:30 AM Monday" gives four fields, hour 8, minute 30 and
		/// dayToSend 1. "17:05" gives two fields and returns after setting 17 and 5, leaving the
		/// day as it was. The hour is compared with the 24 hour clock, so "8:30 PM" still means
		/// 08:30.
		/// </summary>
		public void SetEmailSendTime(string time)
		{
			string [] timeList= time.Split(new char[]{':', ' '});
			string strHour, strMin;

		    try
			{
                strHour = timeList[0];
                strMin = timeList[1];
                // A non-numeric hour or minute throws and the catch swallows it; a valid hour
                // followed by a bad minute still stores the new hour.
                hourToSend = Int32.Parse(strHour);
                minToSend = Int32.Parse(strMin);

                if (timeList.Length < 3)
                    return;

				// The weekday is the fourth field; any other text, including a lower case day
				// name, sets -1 so every day matches.
				switch(timeList[3])
				{
					case "Monday":
						dayToSend=1;
						break;
					case "Tuesday":
						dayToSend=2;
						break;
					case "Wednesday":
						dayToSend=3;
						break;
					case "Thursday":
						dayToSend=4;
						break;
					case "Friday":
						dayToSend=5;
						break;
					case "Saturday":
						dayToSend=6;
						break;
					case "Sunday":
						dayToSend=7;
						break;
					default:
						dayToSend=-1;
						break;

				}
				
			
			}
			catch
			{
				//fail silently
			}
		}

		// Send contents to Log objects
		public void SetMessage(string message, MessageLevel faultLevel)
		{
			// Maps the level to a prefixed trace line; a level not among these five cases writes
			// nothing, and nothing here reaches the email queue.
			switch(faultLevel)
			{
				case MessageLevel.Error:
					WriteErrorMessage(message);
					break;
				case MessageLevel.Debug:
					WriteDebugMessage(message);
					break;
				case MessageLevel.Warning:
					WriteWarningMessage(message);
					break;
				case MessageLevel.Notice:
					WriteNoticeMessage(message);
					break;
				case MessageLevel.Info:
					WriteInfoMessage(message);
					break;
			}

		}

		public void SetMessage(string message, string aMailSubject, MessageLevel faultLevel)
		{
			// Routes by level exactly as the two-argument overload does.
			switch(faultLevel)
			{
				case MessageLevel.Error:
					WriteErrorMessage(message);
					break;
				case MessageLevel.Debug:
					WriteDebugMessage(message);
					break;
				case MessageLevel.Warning:
					WriteWarningMessage(message);
					break;
				case MessageLevel.Notice:
					WriteNoticeMessage(message);
					break;
				case MessageLevel.Info:
					WriteInfoMessage(message);
					break;
			}
		}

		public void ProcessNetworkMessage(string networkName,  Hashtable processLogHTable)
		{
			//		  KEY(GroupSetting)  Value ArrayList each item is an array list of log messages
			//		  KEY(stationID)	 Value is an ArrayList of log messages

			
			NetworkSettings networkSettings;
			// Each entry is handled in turn. A value that is an ArrayList is a list of per-station
			// logs, labelled "Network: " plus the entry key. Any other value leaves processLog
			// empty and so yields no lines.
			foreach(DictionaryEntry  group in processLogHTable)
			{
				ArrayList processLog= new ArrayList();
				if(group.Value is NetworkSettings)
				{
					networkSettings=(NetworkSettings)group.Value;
					networkName=networkSettings.NetworkName+" "+networkSettings.NetworkCodeNumber.ToString();
				}
				if(group.Value is ArrayList)
				{
					networkName="Network: "+group.Key.ToString();
					processLog=(ArrayList)group.Value;
				}
				
			if(processLog==null)
				return;
				
			foreach(ArrayList al in processLog)
			{
				// In each station log index 0 holds the station Id, index 1 the station name, and
				// codes start at index 3, so a log of three entries or fewer produces nothing.
				for(int p=3; p < al.Count; p++)
				{
					// A code with no matching case is ignored. Codes that also queue an email look
					// the station up by the Id in entry 0 to build the record.
					int messageCode=Convert.ToInt32(((LogEntry)al[p]).entryCode );
					switch(messageCode)
					{
						case LoggingManager.ERROR_COMMON_SQL_PATCH:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - Unable to add sensor data to Aquaflex database");
							break;
						case LoggingManager.ERROR_CONFIG_FILE_CRC:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - The CRC in the Database does not match the Field Station CRC");
							break;
						case LoggingManager.ERROR_CONFIG_FILE_TIMESTAMP:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - Failed to reset the clock on this station");
							break;
						case LoggingManager.ERROR_CONFIG_FILE_UPDATE:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - Failed to set the download time in the station database");
							break;
						case LoggingManager.ERROR_DATA_MEMORY_CORRUPT:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - Logging has stopped");
							// WriteEmailMessage drops the record if it is empty or duplicates one
							// already queued.
							WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"Logging has stopped"));
							break;
						case LoggingManager.ERROR_LOW_BATTERY:
							// dataValue on the code's own entry carries the figure shown, here the
							// voltage.
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - The battery is low - Voltage = "+((LogEntry)al[p]).dataValue);
							break;
						case LoggingManager.ERROR_NO_FIELD_STATIONS:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - No Field Stations to download data from");
							break;
						case LoggingManager.ERROR_NO_STATION_RESPONSE:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - No Station Response");
							break;
						case LoggingManager.ERROR_STATION_LOW_ALARM_USER:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - Bad user CRC");
							WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"Bad user CRC"));
							break;
						case LoggingManager.ERROR_STATION_MESSAGE_ID:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - No station version identified");
							break;
						case LoggingManager.ERROR_STATION_NOT_LOGGING:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - Unable to start logging on this station");
							break;
						case LoggingManager.ERROR_NETWORK_NOT_AVAILABLE:
							WriteNoticeMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - Internet connection failed");
							break;
						case LoggingManager.ERROR_NO_IP_FOR_FS:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - No IP address for field station");
							break;
						case LoggingManager.WARNING_CLOCK_TIME_OUT:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - Warning: The clock in this station differs from the PC clock by at least 10 minutes\r\nPlease check the time of your PC - if this is correct then please contact support");
							WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"Clock more than 10 min out"));
							break;
						case LoggingManager.WARNING_MEMORY_CORRUPT:
							WriteErrorMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - Warning: The logging memory in this station has become corrupt\r\nPlease contact support");
							WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"Logging memory is corrupted"));
							break;
						case LoggingManager.ERROR_UNKNOWN:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - The download process encountered a problem that it cannot identify");
							WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"Unknown download error"));
							break;
						case LoggingManager.ERROR_STATION_NODOWNLOAD_OVERTIME_X:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - No downloads for "+((LogEntry)al[p]).dataValue+" hours.");
							break;
						case LoggingManager.WARNING_LOW_BATTERY:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - The last battery voltage recorded in the station database was: "+ ((LogEntry)al[p]).dataValue);
							break;
						case LoggingManager.ERROR_CORRUPT_STATION_MESSAGE:
							// Unlike the other lines in this method, this trace line carries no
							// network prefix.
							WriteErrorMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - Corrupted radio Message detected on download attempt: "+ ((LogEntry)al[p]).dataValue);
							WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"Corrupted radio message on download: " + ((LogEntry)al[p]).dataValue));
							break;
						case LoggingManager.ERROR_STATION_PULSE_COUNT_001:
							// Pulse count codes only queue an email record and write no trace
							// line.
							WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"001 on "+ ((LogEntry)al[p]).dataValue));
							break;
						case LoggingManager.ERROR_STATION_PULSE_COUNT_002:
							WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"002 on "+ ((LogEntry)al[p]).dataValue));
							break;
						case LoggingManager.ERROR_STATION_PULSE_COUNT_003:
							WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"003 on "+ ((LogEntry)al[p]).dataValue));
							break;
						case LoggingManager.ERROR_STATION_PULSE_COUNT_999:
							WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"999 on "+ ((LogEntry)al[p]).dataValue));
							break;
						case LoggingManager.ERROR_CORRUPTED_TIME_DATE:
							WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"Corrupted time/date"));
							break;
						case LoggingManager.ERROR_START_EXE_FAILED:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - Failed to auto-restart the logging");
							break;
						case LoggingManager.ERROR_DOWNLOAD_EARLIER_THAN_RECORDED:
							WriteWarningMessage(networkName+ " - Station Name: "+((LogEntry)al[1]).entryCode+" - Download date earlier than db last record date");
							WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"Download time earlier than last record time"));
							break;

					
					}
				}
					
			}//end foreach
			}
			 while(!(saveLogThread.ThreadState==ThreadState.Stopped ||	saveLogThread.ThreadState==ThreadState.Unstarted ));	
			 // The loop above spins until a save started by an earlier call has finished. The new
			 // thread then writes the whole queue, including records added by this call.
			 saveLogThread=new Thread(new ThreadStart(SaveLogContents));
			 // The file is written on its own thread so this method returns without waiting for
			 // the disk.
			 saveLogThread.Start();

		}



		public void ProcessNonNetworkMessage(ArrayList processLog)
		{
			// A null list returns before any save thread is started.
			if(processLog==null)
				return;
			//read all log enries
			foreach(ArrayList al in processLog)
			{
					// Same layout as in ProcessNetworkMessage: Id at index 0, name at 1, codes
					// from 3, and no network prefix on the lines.
					for(int p=3; p < al.Count; p++)
					{
						int messageCode=Convert.ToInt32(((LogEntry)al[p]).entryCode );
						switch(messageCode)
						{
							case LoggingManager.ERROR_COMMON_SQL_PATCH:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - Unable to add sensor data to Aquaflex database");
								break;
							case LoggingManager.ERROR_CONFIG_FILE_CRC:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - The CRC in the Database does not match the Field Station CRC");
								break;
							case LoggingManager.ERROR_CONFIG_FILE_TIMESTAMP:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - Failed to reset the clock on this station");
								break;
							case LoggingManager.ERROR_CONFIG_FILE_UPDATE:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - Failed to set the download time in the station database");
								break;
							case LoggingManager.ERROR_LOW_BATTERY:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - The battery is low - Voltage = "+((LogEntry)al[p]).dataValue);
								break;
							case LoggingManager.ERROR_NO_FIELD_STATIONS:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - No Field Stations to download data from");
								break;
							case LoggingManager.ERROR_NO_STATION_RESPONSE:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - No Station Response");
								break;
							case LoggingManager.ERROR_STATION_MESSAGE_ID:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - No station version identified");
								break;
							case LoggingManager.ERROR_STATION_NOT_LOGGING:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - Unable to start logging on this station");
								break;
							case LoggingManager.ERROR_NETWORK_NOT_AVAILABLE:
								WriteNoticeMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - Internet connection failed");
								break;
							case LoggingManager.ERROR_NO_IP_FOR_FS:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - No IP address for field station");
								break;
							case LoggingManager.ERROR_MEMORY_CORRUPT:
								WriteErrorMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - Warning: The logging memory in this station has become corrupt\r\nPlease contact support");
								WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"Logging memory is corrupted"));
								break;
							case LoggingManager.ERROR_UNKNOWN:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - The download process encountered a problem that it cannot identify");
								WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"Unknown download error"));
								break;
							case LoggingManager.ERROR_STATION_NODOWNLOAD_OVERTIME_X:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - No downloads for "+((LogEntry)al[p]).dataValue+" hours.");
								break;
							case LoggingManager.WARNING_LOW_BATTERY:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - The last battery voltage recorded in the station database was: "+ ((LogEntry)al[p]).dataValue);
								break;
							case LoggingManager.ERROR_DATA_MEMORY_CORRUPT:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - Logging has stopped");
								WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"Logging has stopped"));
								break;
							case LoggingManager.WARNING_CLOCK_TIME_OUT:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - Warning: The clock in this station differs from the PC clock by at least 10 minutes\r\nPlease check the time of your PC - if this is correct then please contact support");
								WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"Clock more than 10 min out"));
								break;
							case LoggingManager.ERROR_CORRUPT_STATION_MESSAGE:
								WriteErrorMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - Corrupted radio Message detected on download attempt: "+ ((LogEntry)al[p]).dataValue);
								WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"Corrupted radio message on download: " + ((LogEntry)al[p]).dataValue));
								break;
							case LoggingManager.ERROR_STATION_PULSE_COUNT_001:
								WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"001 on "+ ((LogEntry)al[p]).dataValue));
								break;
							case LoggingManager.ERROR_STATION_PULSE_COUNT_002:
								WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"002 on "+ ((LogEntry)al[p]).dataValue));
								break;
							case LoggingManager.ERROR_STATION_PULSE_COUNT_003:
								WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"003 on "+ ((LogEntry)al[p]).dataValue));
								break;
							case LoggingManager.ERROR_STATION_PULSE_COUNT_999:
								WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"999 on "+ ((LogEntry)al[p]).dataValue));
								break;
							case LoggingManager.ERROR_CORRUPTED_TIME_DATE:
								WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"Corrupted time/date"));
								break;
							case LoggingManager.ERROR_START_EXE_FAILED:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - Failed to auto-restart the logging");
								break;
							case LoggingManager.ERROR_DOWNLOAD_EARLIER_THAN_RECORDED:
								WriteWarningMessage("Station Name: "+((LogEntry)al[1]).entryCode+" - Download date earlier than db last record date");
								WriteEmailMessage(CreateCSVLineForEmailProcessing(((LogEntry)al[0]).entryCode.ToString(),"Download Time earlier than last record time"));
								break;

						}
						
					}
					
		}
						 while(!(saveLogThread.ThreadState==ThreadState.Stopped ||	saveLogThread.ThreadState==ThreadState.Unstarted ));	
		                 // The same wait-then-start pattern as in ProcessNetworkMessage, so the
		                 // file matches the queue after this batch.
		                 saveLogThread=new Thread(new ThreadStart(SaveLogContents));
						 saveLogThread.Start();

			

		}


		//code for message types
		//time,1:<entrycode> 2:<station name>
		private void WriteErrorMessage(string message)
		{
			// Each level writer only adds its label; all output goes through WriteToDebugLog.
			WriteToDebugLog("Error: "+message);
		}



		private void WriteNoticeMessage(string message)
		{
			WriteToDebugLog("Notice: "+message);
		}

	
		private void WriteInfoMessage(string message)
		{
			WriteToDebugLog("Info: "+message);
		}

		private void WriteDebugMessage(string message)
		{
			WriteToDebugLog("Debug: "+message);
		}

		private void WriteWarningMessage(string message)
		{
			WriteToDebugLog("Warning: "+ message);
		}

		/// <summary>
		/// Lines are the comma separated records built by CreateCSVLineForEmailProcessing. Fields 1,
		/// 4, 5 and 7 are the station name, station number, network id and alert text. Two alerts
		/// count as duplicates when all four match, even if the time or voltage differ. A comma
		/// inside any value shifts these positions. A station Id not in the database gives an empty
		/// line, which has nothing to send.
		/// </summary>
		private void WriteEmailMessage(string message)
		{
			if (message.Length == 0)
				return;
			//don't send duplicate messages if they're alerts of the same type
			string[] parts;
			// The new record is split once, and each queued one on every call, so the check grows
			// with the length of the queue.
			string[] messageParts = message.Split(new char[]{','});
			bool match = false;
			// the timer thread sends and clears the list and the save thread writes it out
			lock (EmailMessageList)
			{
			foreach(string item in EmailMessageList)
			{
				parts = item.Split(new char[]{','});
				if (parts[1] == messageParts[1]
					&& parts[4] == messageParts[4]
					&& parts[5] == messageParts[5]
					&& parts[7] == messageParts[7]) 
				{
					match = true;
					break;
				}
			}
			// Only the first of a set of matching alerts is kept, so its time and voltage are the
			// ones that get emailed.
			if (!match)  EmailMessageList.Add(message);
			}
		}



		//code for saving and retrieving log content files
		private bool CheckSendTime()
		{

			//if we're broadcasting on a specific day check if this is day..
			if(dayToSend>=0)
			{
				// DayOfWeek numbers Sunday as 0; mapping it to 7 gives Monday 1 to Sunday 7,
				// matching dayToSend. Example: on a Sunday dayToSend 7 passes, and on a Saturday
				// (6) it returns false.
				int today = (DateTime.Now.DayOfWeek==DayOfWeek.Sunday) ? 7 : (int)DateTime.Now.DayOfWeek;
				if(dayToSend!=today)
					return false;
			}
			// The timer fires every 20 s, so a matching hour and minute is seen on more than one
			// tick within that minute: only the first of them sends.
			if((hourToSend==DateTime.Now.Hour) &&(minToSend==DateTime.Now.Minute) && DateTime.Now.Subtract(lastSendTime).TotalSeconds>=60)
			{
				// Recorded when the check passes, not when the email succeeds, so a failed send is
				// not retried within the same minute.
				lastSendTime=DateTime.Now;
				return true;
			}

			return false;

		}

		/// <summary>
		/// Overwrites the file with "&lt;Email&gt;", one index-tab-record line per queued record
		/// and a closing "&lt;\Email&gt;" line, the format LoadSaveLogContents reads. The queue
		/// stays locked while writing so no record is added halfway through.
		/// </summary>
		private void SaveLogContents()
		{
			//save the log contents to a temp file incase there was an error during emailing
			//the contents can be send at anytime to the user from the tempfile.
			//use a temp file incase the application closes down
			//and next is opend we can pick up on the email process.
		    try
			{
			
			
				using(StreamWriter sw = new StreamWriter(logSaveFile, false))
				lock (EmailMessageList)
				{
					sw.WriteLine("<Email>");
					for(int n=0; n < EmailMessageList.Count; n++)
					{
						sw.WriteLine(n.ToString()+'\t'+EmailMessageList[n]);
					}
					

					sw.WriteLine("<\\Email>");
					
					
				}
			
			
			}
			catch(Exception e)
			{
				// An IO failure is only traced; the queue in memory is unaffected.
				WriteToDebugLog("Warning: Can not create Log file- "+e.Message);
			}
		}

		/// <summary>
		/// Reads lines until the closing marker or the end of file. A line that splits on tab into
		/// exactly two parts adds its second part to the queue. The marker lines and any record
		/// holding a tab are skipped, and the leading index is discarded, so order follows the
		/// file.
		/// </summary>
		private void LoadSaveLogContents()
		{
			//if file exists, then launch email process again

			if(File.Exists(logSaveFile)==false)
				return;

			// Clearing first keeps a reload from doubling records already in memory.
			ClearLogContents();

			using(StreamReader sr= new StreamReader(logSaveFile))
			{
				bool sectionFind=true;
				// emailSection starts true, so lines before an "<Email>" marker are read as
				// records too.
				bool emailSection=true;
				sectionFind=true;
				while(sectionFind)
				{
					
					if(sr.EndOfStream)
						break;
					string lineData=sr.ReadLine();
					if(lineData=="<Email>")
						emailSection=true;
					if(lineData=="<\\Email>")
					{
						sectionFind=false;
					}
					else
					{
						if(emailSection==true)
						{
							string[] lineParts=lineData.Split(new char[]{'\t'});
							if(lineParts.Length==2)
							{
								EmailMessageList.Add(lineParts[1]);
							}
						}
					}
					
				}
				
		
			}


		}
		/// <summary>
		/// Called only after a successful send; a missing file is not an error.
		/// </summary>
		private void DeleteSaveLogContents()
		{
			if(File.Exists(logSaveFile))
					File.Delete(logSaveFile);

		}
		private void ClearLogContents()
		{
			// The queue is cleared under its lock; stationCounter is cleared without one.
			lock (EmailMessageList) EmailMessageList.Clear();
            stationCounter.Clear();
		}

		//send debug submitted log to Debug Trace
		private void WriteToDebugLog(string text)
		{
			// With no listener the text is discarded.
			if(debugListener!=null)

				debugListener.WriteLine("$"+text);

			
		}


		/// <summary>
		/// The database scan (GetStationStatusAlertMessages) is rebuilt on every send. Only the queued
		/// alerts (GetQueuedAlertMessages) that the email carried are cleared, and only after a
		/// successful send.
		/// </summary>
		private void SendLogContents()
		{
			//submit an alert message every time we attempt to send an email
			string emailContent=GetStationStatusAlertMessages();
			
			//append the contents of the list
			int sentCount;
			// Count and content are taken under one lock so sentCount matches exactly the records
			// placed in the body. The nested Monitor.Enter in GetQueuedAlertMessages succeeds
			// because a thread may re-enter a lock it already holds.
			lock (EmailMessageList)
			{
				sentCount=EmailMessageList.Count;
				emailContent+=GetQueuedAlertMessages();
			}

			// When SendViaEmail is false the body is built and dropped, and the queue is left as
			// it is.
			if(SendViaEmail==true)
			{
				emailEngine= new EmailEngine("sender@alerts.example",null,false);
				emailEngine.ToEmailAddress=emailSendAddress;
				// emailSubject is set by interval sends; a day/time send uses it only if an
				// interval send has set it earlier.
				if(emailSubject==null)
				{
					emailEngine.EmailSubject="Message from Cyvevo - General message logs";
				}
				else
				{
					emailEngine.EmailSubject=emailSubject;
				}
				
				emailEngine.BodyMessage=emailContent;
			
				emailEngine.SendEmail();
				// On failure the queue and the saved file stay, so the same records go out with
				// the next attempt.
				if(emailEngine.EmailSentOK ==true)
				{
			
					WriteToDebugLog("ErrorManager has sent an email");
					// an alert queued while the email was built and sent stays for the next one
					lock (EmailMessageList) EmailMessageList.RemoveRange(0, sentCount);
					stationCounter.Clear();
					//remove temp file if not being used!
					if(saveLogThread.ThreadState==ThreadState.Stopped || saveLogThread.ThreadState==ThreadState.Unstarted)
					{
						// The file is deleted only when no save thread is running, since a running
						// save would be writing it.
						DeleteSaveLogContents();
					}
				}
				
				emailEngine.EmailSubject=null;
			}
			

		}

		/// <summary>
		/// Builds eight comma separated fields in this order: group, station name, registry subject
		/// name, last record time, station number, network id, battery voltage and message, for
		/// example one ending in ",10.9,Low battery 10.9Volt".
		/// </summary>
		private string CreateCSVLineForEmailProcessing(DataBlock_FieldStation fieldSt ,string errorMessage)
		{
			SystemEnviromentManager.RegistryManager reg=new SystemEnviromentManager.RegistryManager();

			string lineLog="";
			
			lineLog=fieldSt.GroupSel+",";
			lineLog+=fieldSt.StationName+",";
			// The registry value is read anew on each call.
			lineLog+=reg.NameInEmailSubject+",";
			lineLog+=fieldSt.LastRecordTime +",";
			lineLog+=fieldSt.StationNumber+",";
			lineLog+=fieldSt.NetworkID+",";
			lineLog+=fieldSt.BatteryVoltage+",";
			lineLog+=errorMessage;
			
			return lineLog;

		}

		/// <summary>
		/// Returns the record for the first station whose Id matches; a non-numeric Id or no match
		/// gives an empty string, which WriteEmailMessage ignores.
		/// </summary>
		private string CreateCSVLineForEmailProcessing(string stationId ,string errorMessage)
		{
			//read the station database info from ID
			DatabaseControl dbC= new DatabaseControl();
			int id;
			// Parsing to int before building the filter limits the text placed in "(Id = n)" to an
			// integer's digits and sign.
			if(!Int32.TryParse(stationId, out id))
				return "";
			ArrayList stationDets=dbC.Read_StationDetails("(Id = "+id.ToString()+")");
			foreach(DataBlock_FieldStation fieldSt in stationDets)
			{
				return CreateCSVLineForEmailProcessing(fieldSt, errorMessage);
				
			}

			return "";
		}

		/// <summary>
		/// For each station with Download set, adds a low battery record when the voltage is at or
		/// below the registry minimum. It adds a download time record when the last record is at
		/// least the registry maximum hours old. Example with minimum 11.5 and maximum 6: voltage
		/// "11.5" and a last record 7 hours ago give both records; "12.0" and 2 hours give none.
		/// </summary>
		private string GetStationStatusAlertMessages()
		{

			//read all visible station data in db, add ass email details
			DatabaseControl dbControl=new DatabaseControl();
			ArrayList stationList=new ArrayList();
			
			string emailMessage="";
			double batvoltage;
			double threshold;
			TimeSpan ts;
			DateTime last;
			DateTime dtNow=DateTime.Now;
			SystemEnviromentManager.RegistryManager reg=new SystemEnviromentManager.RegistryManager();
			bool success=false;

			try
			{
				// An exception from this parse, the database read or the hour parses jumps to the
				// catch, which traces it and returns the records built so far.
				threshold=Double.Parse(reg.MinStationBattVoltage);

				//get station data for notification, station name, battery voltage, network and serialnumber of dataloggers
				stationList=dbControl.Read_StationDetails("Download = True");

				foreach(DataBlock_FieldStation fieldSt in stationList)
				{
					// An unparsable voltage counts as 0.0, so it raises a low battery record
					// whenever the threshold is zero or more.
					success=Double.TryParse(fieldSt.BatteryVoltage, out batvoltage);
					if(!success)
						batvoltage=0.0;

					if(batvoltage<=threshold)
					{
						//check their threshold
						emailMessage=emailMessage +CreateCSVLineForEmailProcessing(fieldSt, "Low battery "+fieldSt.BatteryVoltage+"Volt")+ System.Environment.NewLine;
						
					}
					success=DateTime.TryParse(fieldSt.LastRecordTime, out last);
					if(success==true)
					{
					    ts=dtNow.Subtract(last);
					}
					else
					{
						// An unparsable last record time is treated as exactly the maximum age,
						// which meets the >= test below, so such a station always gets a download
						// time record.
						ts=TimeSpan.FromHours(Double.Parse(reg.MaxHoursOutStationDownload));
					}
						// Int32.Parse accepts only whole numbers, so a registry value such as
						// "6.5" throws here and the catch ends the scan.
						if(ts.TotalHours>=Int32.Parse(reg.MaxHoursOutStationDownload))
					{
						//check their timeout
						emailMessage=emailMessage +CreateCSVLineForEmailProcessing(fieldSt, "Time of Last download "+fieldSt.LastRecordTime)+ System.Environment.NewLine;
					}
				}
			}
			catch(Exception e)
			{
				WriteToDebugLog("Warning: Can not check the stations' battery and download times- "+e.Message);
			}

			return emailMessage;
		}

		/// <summary>
		/// Joins the queued records, one per line. The ref-flag form of Monitor.Enter lets the
		/// finally release only a lock that was actually taken.
		/// </summary>
		private string GetQueuedAlertMessages()
		{
			string emailMessage="";
			bool locked=false;
			try
			{

				Monitor.Enter(EmailMessageList, ref locked);
				//add the check email message contents to email text
				foreach(string m in EmailMessageList)
				{
					emailMessage=emailMessage +m+ System.Environment.NewLine;
				}


			}
			finally
			{
				if(locked==true)
					Monitor.Exit(EmailMessageList);


			}

			return emailMessage;
		}

		//Events

		private void logTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			//if email has been requested, increment counter
			//if waiting time is over then send email
		
				
			if(SendByDayTime==true)
			{
				//check valid time to send
				if(CheckSendTime()==false)
					return;
			}
			else
			{
				

					// Counts hour changes between sends: each tick whose hour is above lastHour
					// adds one. With 24, the tick after the 24th counted change goes to the else
					// branch and sends. With hoursBetweenEmails zero or less this branch always
					// returns, so interval sends never happen.
					if((hourCount<hoursBetweenEmails)||(hoursBetweenEmails<=0))
					{
						if(DateTime.Now.Hour>lastHour)
						{
							hourCount++;
							lastHour=DateTime.Now.Hour;
						}
						//check if the day has flipped over
						if((DateTime.Now.Hour==0)&&(lastHour==23))
						{
							// At 0:00 after hour 23 this tick only resets lastHour to -1. The next
							// tick then counts hour 0 as a change, since 0 > -1.
							lastHour=-1;
						}
						return;
					}
					else
					{
						// Reset before the send, so a failed send still waits a full interval; the
						// queue is kept for that next try.
						hourCount=0;
						//restore email subject
						emailSubject="Station alerts from  "+emailSubjectName;
					}
				
			}

			//we've passed hour checkes and not by day/time, so send email
			bool locked=false;
			try
			{
				// Locking the instance keeps two ticks from sending at once. Turning the timer off
				// stops new ticks during the send, and turning it back on restarts the 20 s
				// interval.
				Monitor.Enter(this, ref locked);
				logTimer.Enabled=false;
				// An exception from SendLogContents skips the re-enable below, leaving the timer
				// off; the finally still releases the lock.
				SendLogContents();
				logTimer.Enabled=true;
			}
			finally
			{
				if(locked==true)
					Monitor.Exit(this);
			}
		}
		

		}

	}
