/*
 * Runs online license activation and checks a saved activation file offline. Activate validates
 * the task's license key and machine id, then sends the task's activation information
 * asynchronously to a SOAP service at ServiceUrl. activationClient_ActivateCompleted turns the
 * reply or error into a result code, exports the activation file to
 * WorkingFolder/Activation/Activation.txt on success, and finishes the task with OnSuccess or
 * OnFailed. IsActivationRequired later reloads that file. CheckActivationFile compares its License
 * element with an expected key, and its Authentication element with a hash that a native library
 * computes from the key plus the machine id; process bitness picks the native library.
 */
using System;
using System.IO;
using System.Net;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Runtime.InteropServices;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Security;
using System.Data;
using Galsarel.Activation;


namespace Galsarel.General.Licensing
{
	public class ActivationClient
	{
		/// <summary>
		/// Outcome of CheckActivationFile; only Success means the file matched both the expected
		/// key and this machine.
		/// </summary>
		public enum ValidationResult
		{
			Success,
			BadSignature,
			BadAuthenticationData,
			InvalidLicenseKey,
			LicenseKeyMismatch
		}
		/// <summary>
		/// Passed as the default to the ActivationServiceUrl local-setting lookup, which ServiceUrl
		/// uses whenever no URL has been set.
		/// </summary>
		private const string DEFAULT_SERVER_URL = "http://activation.example/Services/Activation.asmx";

		/// <summary>
		/// Created by the first GetInstance call and then reused.
		/// </summary>
		private static ActivationClient m_instance = null;
		/// <summary>
		/// Explicit override for the service URL; null or empty means each read falls back to the
		/// local setting.
		/// </summary>
		private static string m_serviceUrl = null;
		/// <summary>
		/// Guards reads and writes of m_serviceUrl.
		/// </summary>
		private static readonly object m_lock = new object();

		private ActivationClient()
		{
		}

		/// <summary>
		/// Returns the one shared instance, constructing it only when none exists yet.
		/// </summary>
		public static ActivationClient GetInstance()
		{
			if (m_instance == null)
			{
				m_instance = new ActivationClient();
			}
			return m_instance;
		}

		/// <summary>
		/// An explicit non-empty value wins; setting null or an empty string restores the
		/// configured or default URL on the next read.
		/// </summary>
		public static string ServiceUrl
		{
			get {
				lock (m_lock)
				{
					if (m_serviceUrl == null || m_serviceUrl.Length == 0)
						return Galsarel.General.Configuration.LocalSettings.Value("ActivationServiceUrl", ActivationClient.DEFAULT_SERVER_URL);
					else
						return m_serviceUrl;
				}
			}
			set {
				lock (m_lock)
				{
					m_serviceUrl = value;
				}
			}
		}
		
		/// <summary>
		/// Starts an asynchronous activation and returns without waiting; the outcome arrives later
		/// through activationClient_ActivateCompleted on the task passed as user state. A malformed
		/// license key or a null or empty machine id fails the task synchronously, with ResultCode
		/// set, and no request is sent.
		/// </summary>
		public void Activate(ActivationTask task)
		{
			if (!LicenseKeyManager.Instance.IsLicenseKeySyntacticallyValid(task.ActivationInfo.LicenseKey))
			{
				task.ActivationInfo.ResultCode = ActivationResultCode.InvalidLicenseKey;
				task.OnFailed();
				return;
			}
			
			if (task.ActivationInfo.MachineId == null || task.ActivationInfo.MachineId.Length == 0)
			{
				task.ActivationInfo.ResultCode = ActivationResultCode.InvalidMachineID;
				task.OnFailed();
				return;
			}
			
			// A new proxy per call, so each request carries its own completion handler and
			// settings.
			ActivationProxy activationClient = new ActivationProxy(ActivationClient.ServiceUrl);
			// Timeout is in milliseconds.
			activationClient.Timeout = 30000; // 30 seconds
			
			IWebProxy proxy = System.Net.WebRequest.DefaultWebProxy;
			// The system default proxy is used only when it does not bypass the service host, and
			// then it authenticates with the current user's network credentials.
			if (!proxy.IsBypassed(new System.Uri(ActivationClient.ServiceUrl)))
			{
				activationClient.Proxy = proxy;
				activationClient.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
			}
			// Handlers must be attached before ActivateAsync is called; the task handlers are
			// added on every call, so a task activated twice gets them twice.
			activationClient.ActivateCompleted += new ActivateCompletedEventHandler(this.activationClient_ActivateCompleted);
			task.TaskFailed += new ActivationTask.TaskFailedEventHandler(task_TaskFailed);
			task.TaskSuccess += new ActivationTask.TaskSuccessEventHandler(task_TaskSuccess);
			// The task travels as user state so the completion handler can find it again.
			activationClient.ActivateAsync(task.ActivationInfo, task);
		}

		private void task_TaskSuccess(ActivationTask activationTask)
		{
		}

		void task_TaskFailed(ActivationTask activationTask)
		{
			ActivationInformation activationInfo = activationTask.ActivationInfo;
			Exception ex = activationTask.Exception;
		}

		/// <summary>
		/// Ends every activation with OnSuccess or OnFailed. A transport or server error is mapped
		/// to a ResultCode. Any exception during processing is wrapped and reported through
		/// OnFailed, including one thrown by OnSuccess itself or by e.Result after a cancelled
		/// call.
		/// </summary>
		public void activationClient_ActivateCompleted(object sender, ActivateCompletedEventArgs e)
        {
			ActivationTask activationTask = (ActivationTask)e.UserState;

			try
			{
			    if (e.Error == null)
			    {
				    // The server's reply replaces the task's activation information; reading
				    // e.Result throws if the call was cancelled, which lands in the catch below.
				    activationTask.ActivationInfo = e.Result;
				    activationTask.ActivationInfo.ResultCode = ActivationResultCode.Success;

				    activationTask.ActivationDocument = activationTask.ActivationInfo.getActivationDocument();

                    // CreateDirectory does nothing when the folder already exists; it must run
                    // before the export so the file path's folder is present.
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(AppSettings.WorkingFolder, "Activation"));
                    string activationPath = Path.Combine(AppSettings.WorkingFolder, "Activation", "Activation.txt");

                    activationTask.ExportActivationFile( activationPath );
                    activationTask.OnSuccess();
			    }
			    else
			    {
				    activationTask.Exception = e.Error;
                    if (e.Error is System.Web.Services.Protocols.SoapException)
                    {
                        System.Web.Services.Protocols.SoapException ex = (System.Web.Services.Protocols.SoapException)e.Error;
                        // Used when the SOAP fault carries no detail or no ActivationResult node.
                        ActivationResultCode resultCode = ActivationResultCode.WebExceptionOrUnknown;
                        if (ex.Detail != null)
                        {
                            XmlNode resultCodeNode = ex.Detail.SelectSingleNode("ActivationResult");
                            if (resultCodeNode != null)
                            {
                                int resultCodeInt = 0;
                                // Text that is not an integer leaves 0, so a detail of "abc"
                                // becomes (ActivationResultCode)0; any integer is cast even if the
                                // enum defines no such member.
                                int.TryParse(resultCodeNode.InnerText, out resultCodeInt);
                                resultCode = (ActivationResultCode)resultCodeInt;
                            }
                        }
                        activationTask.ActivationInfo.ResultCode = resultCode;
                    }
                    else if (e.Error is System.Net.WebException)
                    {
                        // Transport-level failures such as timeouts or unreachable hosts.
                        activationTask.ActivationInfo.ResultCode = ActivationResultCode.WebServicesError;
                    }
                    else
                    {
                        activationTask.ActivationInfo.ResultCode = ActivationResultCode.WebExceptionOrUnknown;
                    }

                    string exString = activationTask.Exception != null ? activationTask.Exception.ToString() : "(not set)";
                    string resultString = activationTask.ActivationInfo != null ? activationTask.ActivationInfo.ResultCode.ToString() : "(not set)";
                    string message = string.Format("Activation failed, result code = {0}, exception = {1}", resultString, exString);
				    activationTask.OnFailed();
			    }
			}
			catch (Exception ex)
			{
				// The original exception is kept as the inner exception.
				ApplicationException ex2 = new ApplicationException("Unexpected Exception in ActivateCompleted", ex);
				activationTask.Exception = ex2;
				activationTask.OnFailed();
			}
        }
		
		/// <summary>
		/// Returns the path Activate exports to, but only when that file exists; otherwise null.
		/// </summary>
		static public string GetActivationFileIfPresent()
		{
			string activationPath = Path.Combine(AppSettings.WorkingFolder, "Activation", "Activation.txt");
			if (File.Exists(activationPath))
			{
				return activationPath;
			}
			return null;
		}
		
        /// <summary>
        /// Only a full Success returns false; a missing file, any failed check, or any exception
        /// while checking (unreadable XML, missing or repeated nodes, a native error) means
        /// activation is required.
        /// </summary>
        static public bool IsActivationRequired(string licenseKey)
        {
            string activationFileLocation = ActivationClient.GetActivationFileIfPresent();
            if (activationFileLocation == null)
            {
                return true;
            }

            try {
				if (ActivationClient.CheckActivationFile(activationFileLocation, licenseKey) != ValidationResult.Success) {
                    return true;
				}
            }
            catch (Exception) {
                return true;
            }
			return false;
        }

		/// <summary>
		/// Loads the XML file, checks the license data first and the authentication data second,
		/// and returns the first non-Success result. Exceptions from loading or from either check
		/// reach the caller.
		/// </summary>
		public static ValidationResult CheckActivationFile(string activationFileLocation, string licenseKeyToMatch)
		{
			ValidationResult result = ValidationResult.Success;

			XmlDocument activationDoc = new XmlDocument();
			activationDoc.PreserveWhitespace = false;
			activationDoc.Load(activationFileLocation);

			result = checkLicenseData(activationDoc, licenseKeyToMatch);
			if (result != ValidationResult.Success)
			{
				return result;
			}

			result = checkAuthenticationData(activationDoc);
			if (result != ValidationResult.Success)
			{
				return result;
			}

			return ValidationResult.Success;
		}
		#region checkActivationDocument GUTS

		/// <summary>
		/// Requires exactly one License element anywhere in the document; zero or several throw.
		/// The key's syntax is checked before the comparison, so a malformed key reports
		/// InvalidLicenseKey even when it equals the expected one. The comparison ignores case, so
		/// "abc…" matches "ABC…".
		/// </summary>
		private static ValidationResult checkLicenseData(XmlDocument activationDoc, string licenseKeyToMatch)
		{
			XmlNodeList licenseKeyNodes = activationDoc.GetElementsByTagName("License");
			if (licenseKeyNodes.Count != 1)
			{
				throw new LicenseValidationException("Failed to find unique node: License");
			}
			
			string licenseKeyInDoc = licenseKeyNodes[0].InnerText;
			if (!LicenseKeyManager.Instance.IsLicenseKeySyntacticallyValid(licenseKeyInDoc))
			{
				return ValidationResult.InvalidLicenseKey;
			}
			if (!licenseKeyInDoc.Equals(licenseKeyToMatch, StringComparison.OrdinalIgnoreCase))
			{
				return ValidationResult.LicenseKeyMismatch;
			}

			return ValidationResult.Success;
		}

		/// <summary>
		/// Rebuilds the expected authentication value from the document's license key and this
		/// machine's id. It hashes them through the native library, base64-encodes the bytes, and
		/// compares the result ordinally, with case counting, against the single Authentication
		/// element.
		/// </summary>
		private static ValidationResult checkAuthenticationData(XmlDocument activationDoc)
		{
			XmlNodeList licenseKeyNodes = activationDoc.GetElementsByTagName("License");
			if (licenseKeyNodes.Count != 1)
			{
				throw new LicenseValidationException(string.Format("Failed to find unique node: {0}", "License"));
			}
			
			string licenseKey = licenseKeyNodes[0].InnerText;
			// If getMachineId returns null, string concatenation treats it as empty, so only the
			// key is hashed.
			string authenticationMachineData = licenseKey + ActivationClient.getMachineId();
			byte[] authenticationMachineDataBytes = System.Text.Encoding.UTF8.GetBytes(authenticationMachineData);
			
			// Output buffer of 20 bytes; its length goes in by reference, and the native call
			// reports back how many bytes it wrote.
			byte[] hashCodeBytesMatch = new byte[20];
			int hashCodeBytesMatchLength = hashCodeBytesMatch.Length;
			int errorCode;
			if (Galsarel.Activation.ProcessHelper.Is64BitProcess)
			{
				errorCode = CGO_UTIL_GetActivationCode_64(authenticationMachineDataBytes, authenticationMachineDataBytes.Length, hashCodeBytesMatch, ref hashCodeBytesMatchLength);
			}
			else
			{
				errorCode = CGO_UTIL_GetActivationCode(authenticationMachineDataBytes, authenticationMachineDataBytes.Length, hashCodeBytesMatch, ref hashCodeBytesMatchLength);
			}
			
			// A nonzero native status becomes a Win32Exception, which IsActivationRequired treats
			// as activation required.
			if ( errorCode  != 0 )
			{
				throw new System.ComponentModel.Win32Exception(errorCode, "Exception in CGO_UTIL_CheckActivationCode");
			}

			// Only the reported bytes are copied, so the base64 covers exactly them; a reported
			// length above 20 makes ConstrainedCopy throw.
			byte[] hashCodeBytesForMatch = new byte[hashCodeBytesMatchLength];
			Array.ConstrainedCopy(hashCodeBytesMatch, 0, hashCodeBytesForMatch, 0, Convert.ToInt32(hashCodeBytesMatchLength));

			string hashForMatch = System.Convert.ToBase64String(hashCodeBytesForMatch);
			
			XmlNodeList authenticationCodeNodes = activationDoc.GetElementsByTagName("Authentication");
			if (authenticationCodeNodes.Count != 1)
			{
				throw new LicenseValidationException("Failed to find unique tag: Authentication");
			}

			if (hashForMatch.Equals(authenticationCodeNodes[0].InnerText))
			{
				return ValidationResult.Success;
			}
			return ValidationResult.BadAuthenticationData;
		}
		#endregion

		#region Util

        /// <summary>
        /// True when pointers are 8 bytes, meaning the process runs as 64-bit; InitMachineId uses
        /// this, the other native calls use ProcessHelper.Is64BitProcess.
        /// </summary>
        private static bool Is64Bit
        {
            get {
                return 8 == Marshal.SizeOf(typeof(IntPtr));
            }
        }

		/// <summary>
		/// Each native function is declared twice with the same signature, once per library,
		/// because a process can load only a native library matching its own bitness.
		/// </summary>
		[DllImport("CGOUtil32.dll", EntryPoint="CGO_UTIL_GetId", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
		private static extern int CGO_UTIL_GetId([Out(),MarshalAs(UnmanagedType.LPArray)] byte[] machineIdBuffer, ref int machineIdBufferLen);

		[DllImport("CGOUtil32.dll", EntryPoint="CGO_UTIL_SetId", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
		private static extern int CGO_UTIL_SetId(string id);

		[DllImport("CGOUtil32.dll", EntryPoint="CGO_UTIL_GetActivationCode")]
		private static extern int CGO_UTIL_GetActivationCode([In(),MarshalAs(UnmanagedType.LPArray)] byte[] activationData, int activationDataLen, [Out(),MarshalAs(UnmanagedType.LPArray)] byte[]activationCode, ref int activationCodeLen);


		[DllImport("CGOUtil64.dll", EntryPoint="CGO_UTIL_GetId", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
		private static extern int CGO_UTIL_GetId_64([Out(),MarshalAs(UnmanagedType.LPArray)] byte[] machineIdBuffer, ref int machineIdBufferLen);

		[DllImport("CGOUtil64.dll", EntryPoint="CGO_UTIL_SetId", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)]
		private static extern int CGO_UTIL_SetId_64(string id);

		[DllImport("CGOUtil64.dll", EntryPoint="CGO_UTIL_GetActivationCode")]
		private static extern int CGO_UTIL_GetActivationCode_64([In(),MarshalAs(UnmanagedType.LPArray)] byte[] activationData, int activationDataLen, [Out(),MarshalAs(UnmanagedType.LPArray)] byte[]activationCode, ref int activationCodeLen);


		/// <summary>
		/// Stores a newly generated GUID string as the id through the native SetId function of the
		/// matching library.
		/// </summary>
		public static void InitMachineId()
		{
			if (ActivationClient.Is64Bit)
			{
				ActivationClient.CGO_UTIL_SetId_64(Guid.NewGuid().ToString());
			}
			else
			{
				ActivationClient.CGO_UTIL_SetId(Guid.NewGuid().ToString());
			}
		}

		/// <summary>
		/// Reads the native machine id into a 256-byte buffer whose length goes in and comes back
		/// by reference. It returns the base64 of just the reported bytes, or null on a nonzero
		/// status. For example, 16 reported bytes give a 24-character string.
		/// </summary>
		public static string getMachineId()
		{
			var machineIdBuffer = new byte[256];
			int machineIdBufferLength = machineIdBuffer.Length;
			
			int errorCode;
			if (ProcessHelper.Is64BitProcess)
			{
				errorCode = ActivationClient.CGO_UTIL_GetId_64(machineIdBuffer, ref machineIdBufferLength);
			}
			else
			{
				errorCode = ActivationClient.CGO_UTIL_GetId(machineIdBuffer, ref machineIdBufferLength);
			}
			if (errorCode != 0)
			{
				new System.ComponentModel.Win32Exception(errorCode);
				return null; 
			}
			
			return System.Convert.ToBase64String(machineIdBuffer, 0, machineIdBufferLength);
		}

		#endregion
	}

}
