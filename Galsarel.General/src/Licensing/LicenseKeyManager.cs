namespace Galsarel.General.Licensing
{
	using Galsarel.Activation;
	using Galsarel.General;
	using Configuration;
	using Resources;
	using System;
	using System.IO;
	using System.Threading.Tasks;
	using Utilities;

	/// <summary>
	/// Provides common features for dealing with the current license key
	/// <generalremarks>
	/// The LicenseKeyManager class is a singleton that handles license keys specific to the Galsarel Email Manager product.
	/// It is not intended to be use for other purposes.
	///
	/// The main purpose of this class is to encapsulate the logic and storage of license keys used by the Galsarel Email Manager.
	/// In addition, the class also performs activation when applicable.
	///
	/// The storage of the current license key is handled in the local settings and is always accessed through the LicenseKeyManager.
	///
	/// Other helpful methods for validating that license keys are provided.
	///
	/// Finally, the most important method within this clas is <see cref="ProcessStartupThroughActivation"/> which must be called at the startup of the
	/// Galsarel Email Manager application, the ensure the license keys is valid and that activation is performed if the license key used has yet
	/// to be activated at all.
	/// </generalremarks>
	/// </summary>
	public class LicenseKeyManager
    {
		#region private instance variables
		/// <summary>
		/// Set by ActivationTask_TaskComplete and polled by PerformActivation while a request is in
		/// flight.
		/// </summary>
		private bool _isActivationRequestProcessed;

		private string _currentLicenseKey = "";
		#endregion

		#region singleton specific members
		/// <summary>
		/// Initializes the manager with the license key stored in the local settings.
		/// </summary>
		private LicenseKeyManager()
		{
			// This runs during static initialization of m_instance. A failure reading
			// LocalSettings surfaces as a TypeInitializationException on first use of the type.
			_currentLicenseKey = LocalSettings.Instance["LicenseKey"].Value;
		}

		/// <summary>
		/// Singleton instance variable, initialized statically in the class declaration
		/// </summary>
		private static LicenseKeyManager m_instance = new LicenseKeyManager();

		/// <summary>
		/// Gets the only instance of the LicenseKeyManager
		/// </summary>
		public static LicenseKeyManager Instance
		{
			get { return m_instance; }
		}
		#endregion

		#region public proeprties
		/// <summary>
		/// Returns the current license key.
		///
		/// This class explicitly ensures that the license key is only updated when applicable and written
		/// to the local settings appropriately.
		/// </summary>
		public String CurrentLicenseKey
		{
			get
			{
				return _currentLicenseKey;
			}
		}

		/// <summary>
		/// Returns a simple user friendly summary about the license key statut.
		/// </summary>
		public String CurrentLicenseKeyStatus
		{
			get
			{
				// Non-trial keys always report the activated label. Only trial keys get an expiry
				// check here.
				var result = Strings.Label_LicenseKeyStatusActivated;

				if (IsCurrentLicenseKeyTrial())
				{
					var exp = GetTrialExpiry(CurrentLicenseKey);

					// A trial key is already known to parse, so GetTrialExpiry returns a real date
					// here and not MaxValue.
					if (exp < System.DateTime.Now)
					{
						result = Strings.Label_LicenseKeyStatusExpiredTrial;
					}
					else
					{
						// The "d" format gives the short date of the current culture.
						result = string.Format(Strings.Label_LicenseKeyStatusTrialWithExpiry, exp.ToString("d"));
					}
				}

				return result;
			}
		}
		#endregion

		#region public validation methods
		/// <summary>
		/// Returns true if the current license key passes syntactic validity and contains
		/// other validation attributes such as sync engine version, etc.
		/// This ensures that the Galsarel Email Manageer specific license key is valid.
		/// </summary>
		/// <returns></returns>
		public bool IsCurrentLicenseKeySyntacticallyValid()
		{
			return IsLicenseKeySyntacticallyValid(_currentLicenseKey);
		}

		/// <summary>
		/// Returns true if the current license key has 'trial' attribute
		/// </summary>
		/// <returns></returns>
		public bool IsCurrentLicenseKeyTrial()
		{
			return IsLicenseKeyTrial(_currentLicenseKey);
		}

		/// <summary>
		/// Returns true if the current license key has a 'perpetual' attribute
		/// </summary>
		/// <returns></returns>
		public bool IsCurrentLicenseKeyPerpetual()
		{
			return IsLicenseKeyPerpetual(_currentLicenseKey);
		}

		/// <summary>
		/// Returns true if the current license key is activated, but if it is a trial must also be still valid.
		/// </summary>
		/// <returns></returns>
		public bool IsCurrentLicenseKeyActivated()
		{
			return IsLicenseKeyActivated(_currentLicenseKey);
		}

		/// <summary>
		/// Returns true if the provided key passes syntactic validity and contains
		/// other validation attributes such as sync engine version, etc.
		/// This ensures that the Galsarel Email Manageer specific license key is valid.
		/// </summary>
		/// <param name="key">license key to test</param>
		/// <returns></returns>
		public bool IsLicenseKeySyntacticallyValid(string key)
		{
			// A null, blank, unparsable, checksum-failed or wrong-product key gives false.
			return (GetLicenseObjectIfSyntacticallyValid(key) != null);
		}

		/// <summary>
		/// Returns true if the key passed is syntatically valid and has the trial attribute turned on
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool IsLicenseKeyTrial(string key)
		{
			return IsLicenceAttributeEnabled(key, ApplicationAttributes.Trial);
		}

		/// <summary>
		/// Returns true if the key passed is synactically valid and has the perpetual attribute turned on
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool IsLicenseKeyPerpetual(string key)
		{
			return IsLicenceAttributeEnabled(key, ApplicationAttributes.Perpetual);
		}

		/// <summary>
		/// Returns true if the provided license key is activated AND is valid (useful for trial keys)
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool IsLicenseKeyActivated(string key)
        {
			bool result = false;

			// If the Activation folder is missing, the key counts as not activated no matter what
			// else exists.
			string workingpath = Path.Combine(AppSettings.WorkingFolder, "Activation");
            if (Directory.Exists(workingpath))
            {
				result = ActivationClient.CheckActivationFile(Path.Combine(workingpath, "Activation.txt"), key) == ActivationClient.ValidationResult.Success;

				if (IsLicenseKeyTrial(key))
				{
					DateTime trialexpiry = GetTrialExpiry(key);
					// Trial keys also lapse 31 days after their purchase date, compared against
					// local time, even when the activation file validates.
					if (trialexpiry.Ticks < System.DateTime.Now.Ticks)
					{
						result = false;
					}
				}
			}

            return result;
        }
        #endregion

        #region public activation methods
        /// <summary>
        /// Processes the contributor startup by first checking if a new license key is available to be applied.
        /// If it is, it applies and stores the new license key.
        ///
        /// If the key being used has not been already activatated, it
        /// automatically performs the activation client side work through the ActivationClient.
        /// </summary>
        /// <returns>true if the contributor has been started and activation on the current license key has been cleared; if false is returned the application must be shut down.</returns>
        public async Task<bool> ProcessStartupThroughActivation()
        {
            // Key sources are tried in order: the administration site, then the install-time key.
            // The administration source returns an empty string, so the install-time key is what
            // gets used.
            bool result = false;

			//check for new license key in the administration site
            var key = CheckForNewLicenseKeyInSharePointAdministrator();

			// fallback on registry
			if (string.IsNullOrEmpty(key))
			{
				key = CheckForNewLicenseKeyInRegistry();
			}

            // Keys compare case-insensitively and are stored in upper case. The setting is written
            // only when the key changes, not on every startup.
            if (_currentLicenseKey.ToUpperInvariant() != key.ToUpperInvariant())
            {
				_currentLicenseKey = key.ToUpperInvariant();
                Galsarel.General.Configuration.LocalSettings.Instance.UpdateSetting("LicenseKey", _currentLicenseKey, false, false);
				LocalLogger.Instance.Info("Applied new license key: \"{0}\"", _currentLicenseKey);
            }

            // Activation runs only when the activation file does not already validate the key. A
            // false result means the caller must shut down.
            if (!IsLicenseKeyActivated(key))
            {
				result = await PerformActivation(key);
            }
            else
            {
                result = true;
            }

            return result;
        }
        #endregion

        #region private support methods
        /// <summary>
        /// Returns null for a blank key, any exception while reading, an all-zero result (checksum
        /// failure), a sync engine version other than 8, or a missing EmailManager application.
        /// Every caller reparses the key, and nothing is cached.
        /// </summary>
        private LicenseV2 GetLicenseObjectIfSyntacticallyValid(string licenseKeyString)
		{
			LicenseV2 licenseInfo = null;
			if (!string.IsNullOrWhiteSpace(licenseKeyString))
			{
				try
				{
					// try constructing a license object
					licenseInfo = new LicenseV2(0);
					licenseInfo.ReadKey(licenseKeyString);

					if (!(licenseInfo.IsValid
						&& licenseInfo.SyncEngineVersion == 8u
						&& licenseInfo.CheckAppEnabled(ContributorApplications.EmailManager)))
					{
						licenseInfo = null;
					}
				}
				catch (System.Exception)
				{
					licenseInfo = null;
				}
			}

			return licenseInfo;
		}

		private bool IsLicenceAttributeEnabled(string key, ApplicationAttributes att)
		{
			bool result = false;
			LicenseV2 licenseInfo = GetLicenseObjectIfSyntacticallyValid(key);
			if (licenseInfo != null)
			{
				result = licenseInfo.CheckAttEnabled(att);
			}

			return result;
		}

		private bool IsLicenceApplicationEnabled(string key, ContributorApplications app)
		{
			bool result = false;
			LicenseV2 licenseInfo = GetLicenseObjectIfSyntacticallyValid(key);
			if (licenseInfo != null)
			{
				result = licenseInfo.CheckAppEnabled(app);
			}

			return result;
		}

		/// <summary>
		/// Defaults to MaxValue for invalid or non-trial keys, so comparisons against the current
		/// time never treat them as expired.
		/// </summary>
		private DateTime GetTrialExpiry(string key)
		{
			DateTime result = DateTime.MaxValue;


			LicenseV2 licenseInfo = GetLicenseObjectIfSyntacticallyValid(key);
			if (licenseInfo != null && IsLicenceAttributeEnabled(key, ApplicationAttributes.Trial))
			{
				// PurchaseDate comes from a whole day count, so expiry falls at midnight. A key
				// purchased on day N expires at the start of day N+31.
				result = licenseInfo.PurchaseDate.AddDays(31);
			}

			return result;
		}

        /// <summary>
        /// Returns the license key specified at install time.
		/// </summary>
		/// <returns></returns>
		private string CheckForNewLicenseKeyInRegistry()
		{
			return AppSettings.InstallTimeLicenseKey;
		}

		/// <summary>
		/// Returns the license key from the administration site; currently always empty.
		/// </summary>
		/// <returns></returns>
		private string CheckForNewLicenseKeyInSharePointAdministrator()
		{
			return string.Empty;
        }
        #endregion

        #region offline methods
        /// <summary>
        /// Performs activation for the offline contributor using the current license key as well as user information.
        /// This method is intended to be called after all other cheks on the license key.
        /// </summary>
        /// <returns>true if the contributor has been started</returns>
        public async Task<bool> PerformActivation(string licenseKey)
        {
            // A failure while building the task is reported as ErrEmailManagerSource, which yields
            // false.
            ActivationTask task;
            try
            {
                task = CreateActivationTask(licenseKey);
            }
            catch (Exception)
            {
                return ProcessActivationResult(ActivationResultCode.ErrEmailManagerSource);
            }

            try
            {
                // The flag is cleared before Activate because the completion event may fire during
                // or right after that call, and a stale true would skip the wait.
                this._isActivationRequestProcessed = false;
                ActivationClient.GetInstance().Activate(task);

                // Polls at most 60 times at 200 ms, about 12 seconds in all. If no completion
                // arrives, the result is ServerNotReachable.
                for (int attempt = 0; !_isActivationRequestProcessed && attempt < 60; attempt++)
                {
                    await Task.Delay(200);
                }

                // task.ResultCode is read only after a completion event has been seen.
                return ProcessActivationResult(_isActivationRequestProcessed ? task.ResultCode : ActivationResultCode.ServerNotReachable);
            }
            catch
            {
                // Any exception from Activate or the wait maps to false.
                return ProcessActivationResult(ActivationResultCode.ErrEmailManagerSource); // Error         
            }
        }

        private ActivationTask CreateActivationTask(string licenseKey)
        {
            // Contributor id and computer name are sent empty, and the trial flag is always false
            // whatever the key says. Only the email and key vary.
            String contributorid = "";
            String computername = "";
            String email = EnvironmentInfo.CurrentUserEmailAddress;
            bool hidePerpetualLicInfoWhenTrial = false;
            bool isTrial = false;

            ActivationInformation actInfo = new ActivationInformation(contributorid, computername, email, licenseKey, isTrial, hidePerpetualLicInfoWhenTrial, "", "", "", "");
            ActivationTask task = new ActivationTask(actInfo);

            // Success and failure share one handler, because the wait only needs to know that the
            // request finished.
            task.TaskSuccess += new ActivationTask.TaskSuccessEventHandler(ActivationTask_TaskComplete);
            task.TaskFailed += new ActivationTask.TaskFailedEventHandler(ActivationTask_TaskComplete);

            return task;
        }

        private void ActivationTask_TaskComplete(ActivationTask activationTask)
        {
            // Both handlers detach here, so whichever event fires first, neither can run the
            // handler again for this task.
            activationTask.TaskSuccess -= new ActivationTask.TaskSuccessEventHandler(ActivationTask_TaskComplete);
            activationTask.TaskFailed -= new ActivationTask.TaskFailedEventHandler(ActivationTask_TaskComplete);

            _isActivationRequestProcessed = true;
        }

        /// <summary>
        /// Only Success maps to true, so timeouts and every error code end startup the same way.
        /// </summary>
        private Boolean ProcessActivationResult(ActivationResultCode activationresult)
        {
            return (activationresult == ActivationResultCode.Success);
        }

        #endregion 
    }
}
