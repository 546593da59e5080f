namespace ContributorAdminConsoleConnector
{
	using System;
	using System.IO;
	using System.Text;

	/// <summary>
	/// Provides session logging functionality when trouble-shootin resource problems.
	/// </summary>
	internal class TextLogger
	{
		/// <summary>
		/// The single instance is built on first use of the class, so the log header is written
		/// once per process.
		/// </summary>
		private static readonly TextLogger Instance = new TextLogger();

		private readonly string _logFilePath = "";

		/// <summary>
		/// Initializes a new instance of the <see cref="TextLogger" /> class.
		/// </summary>
		private TextLogger()
		{
			// The log sits under the all-users application data folder, so every account on the
			// machine appends to the same file.
			string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			path += "\\QuasadexConnector";
			if( !Directory.Exists(path) )
				Directory.CreateDirectory(path);

			_logFilePath = Path.Combine(path, "QuasadexConnector.log.txt");

			LogEntry(@"--------------------------------------------------------------------------------");
			LogEntry(@"QuasadexConnector.log.txt");
			LogEntry(@"Opened Log File at: " + DateTime.Now);
			LogEntry(@"--------------------------------------------------------------------------------");
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="TextLogger" /> class.
		/// </summary>
		~TextLogger()
		{
			LogEntry(@"--------------------------------------------------------------------------------");
			LogEntry(@"Shutting Down Log File at: " + DateTime.Now);
			LogEntry(@"--------------------------------------------------------------------------------");
		}

		public static TextLogger GetInstance()
		{
			return Instance;
		}

		/// <summary>
		/// Writes a message to log file.
		/// </summary>
		/// <param name="message">The message.</param>
		public void LogEntry(string message)
		{
			// The file is opened and closed for every entry, so each line is on disk at once and
			// no handle stays open between calls.
			StreamWriter log = OpenLogFile(_logFilePath);

			// Any failure to open the file drops the message silently; logging never throws to the
			// caller.
			if( log == null )
				return;

			log.WriteLine(message);

			CloseLogFile(log);
		}

		public string LogFilePath
		{
			get { return _logFilePath; }
		}

		/// <summary>
		/// Determine if log file exists or creats a new one if it is not.
		/// Opens the actual logfile returning the file handle.
		/// </summary>
		/// <returns>Handle to file or NULL if error.</returns>
		private static StreamWriter OpenLogFile(string logfilepath)
		{
			try
			{
				// OpenOrCreate plus a seek to the end appends to an existing log instead of
				// truncating it.
				FileStream fs = new FileStream(logfilepath, FileMode.OpenOrCreate);
				fs.Seek(0, SeekOrigin.End);

				StreamWriter writer = new StreamWriter(fs, Encoding.UTF8);
				return writer;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Closes the log file writer.
		/// </summary>
		/// <param name="logfile">The TextWriter instance for the opened logging file.</param>
		private static void CloseLogFile(TextWriter logfile)
		{
			// Closing the writer also closes the underlying FileStream and releases the file.
			logfile.Close();
		}
	}
}
