/*
 * Decides a license's time-limit status and keeps a last-run time in the database to detect a
 * clock set back by more than 24 hours. Verify parses the end date first. For a product license,
 * it checks support and whether this build's release date falls within it. For an evaluation
 * license, it checks the clock, loads or creates the stored time and applies a 24-hour grace
 * period. It also starts a timer that refreshes the stored time and switches LicenseManager to the
 * no-license state when the clock falls behind it.
 */
using System;
using VdcUtils;
using VdcDAL;
using VdcDAL.DbBroker;
using System.Timers;
using System.Threading;
using LicenseCOMInstaller;

namespace LicenseManager
{
    public class LicenseTimeLimitVerifier
    {
        /// <summary>
        /// Option name, in the general group, under which the last run time is stored.
        /// </summary>
        private const string LAST_RUN_TIME_OPTION = "VdcLrt";
        private const int GRACE_TIME = 24;
        /// <summary>
        /// 24 hours in milliseconds, 86,400,000, which fits in an int; used as the timer period.
        /// </summary>
        private const int GRACE_TIME_IN_MS = GRACE_TIME * 60 * 60 * 1000;
        private const int WAIT_BEFORE_1_ST_INVOCATION_MS = 5 * 1000;

        /// <summary>
        /// Set by ValidateTimeLimitValue and read by the later checks in the same Verify call.
        /// </summary>
        private DateTime _endEvaluationOrSupport;
        /// <summary>
        /// Holds construction time until HandleTimeLimitDBValue replaces it with the stored value.
        /// </summary>
        private DateTime _lastValidationRuntime = DateTime.Now;
        private System.Threading.Timer _updateTimer;

        /// <summary>
        /// Stores the time as the decimal string of its UTC file time.
        /// </summary>
        private static string ConvertToDB(DateTime time)
        {
            return time.ToFileTimeUtc().ToString();
        }

        /// <summary>
        /// An unparsable stored value becomes DateTime.MaxValue, which is always more than 24 hours
        /// ahead of now, so the next clock check fails.
        /// </summary>
        private static DateTime ConvertFromDB(string time)
        {
            DateTime shortDate = DateTime.MaxValue;
            long dbValue;
            if (long.TryParse(time, out dbValue))
            {
                shortDate = DateTime.FromFileTimeUtc(dbValue);
            }
            return shortDate;
        }

        /// <summary>
        /// When now is past the last recorded time, it writes now to the database and remembers it.
        /// Otherwise, it checks that the clock is not more than 24 hours behind that time and
        /// switches the manager to no-license if it is. Exceptions are logged, not rethrown.
        /// </summary>
        private void UpdateTime(object state)
        {
            try
            {
                if (DateTime.Now > _lastValidationRuntime)
                {
                    //Update DB
                    VdcOption vdcOptionToUpdate = DbFacade.Instance.GetVdcOptionByName(LAST_RUN_TIME_OPTION, "general");
                    vdcOptionToUpdate.option_name = LAST_RUN_TIME_OPTION;
                    vdcOptionToUpdate.option_value = ConvertToDB(DateTime.Now); ;
                    DbFacade.Instance.UpdateVdcOption(vdcOptionToUpdate);
                    _lastValidationRuntime = DateTime.Now;
                    string message = LicenseManagerMessages.GetMessage("LIC_DB_TIME_VERIFICATION");
                    QLogger.Instance.InfoFormat(message, _lastValidationRuntime);
                }
                else
                {
                    TimeLimit timeLimit = LicenseManager.Instance.GetTimeLimit();

                    bool validated = ValidateSystemClock(ref timeLimit);

                    if (!validated)
                    {
                        LicenseManager.Instance.SetNoLicenseState();
                    }
                }
            }
            catch (Exception ex)
            {
                string message = LicenseManagerMessages.GetMessage("LIC_TIMER_TASK_FAILURE");
                QLogger.Instance.Error(message, ex);
            }
        }

        /// <summary>
        /// The first run creates the option with the current time. Later runs read the stored time
        /// and pass straight through UpdateTime, so a clock behind the stored time is caught during
        /// load.
        /// </summary>
        private void HandleTimeLimitDBValue()
        {
            //Must not be done when isCalledFromInstaller == true
            if (LicenseManager.Instance.IsCalledFromInstaller == false)
            {
                VdcOption vdcOption = DbFacade.Instance.GetVdcOptionByName(LAST_RUN_TIME_OPTION, "general");

                if (vdcOption == null)
                {
                    //Create DB field                    
                    string time = ConvertToDB(DateTime.Now);
                    VdcOption vdcOptionToAdd = new VdcOption(LAST_RUN_TIME_OPTION, time, -1);
                    DbFacade.Instance.AddVdcOption(vdcOptionToAdd);
                    _lastValidationRuntime = DateTime.Now;
                }
                else
                {
                    //Get TimeLimit from DB
                    _lastValidationRuntime = ConvertFromDB(vdcOption.option_value);                  
                    UpdateTime(null);
                }
            }
        }

        /// <summary>
        /// At the LOAD stage, an empty or "0" value, or one that does not parse, sets NO_LICENSE
        /// and returns false. At other stages, a failed parse returns false without touching the
        /// status.
        /// </summary>
        private bool ValidateTimeLimitValue(LicenseSettings licenseSettings, bool isProduct, LicenseFileStage stage, ref TimeLimit timeLimit)
        {
            bool result = false;

            string timeLimitStr = licenseSettings.TimeLimitProperty;
            if (timeLimitStr.Equals(string.Empty) || timeLimitStr.Equals("0"))
            {
                if (stage == LicenseFileStage.LOAD)
                {
                    string message = LicenseManagerMessages.GetMessage("LIC_XML_EMPTY_PROPERTY");
                    QLogger.Instance.ErrorFormat(message, new string[] { "[TimeLimit] or [ProducedAt, NumberOfDays]" });
                    timeLimit.Status = TimeLimitStatus.NO_LICENSE;
                    return result;
                }
            }

            result = DateTime.TryParse(timeLimitStr, out _endEvaluationOrSupport);
            if (!result)
            {
                if (stage == LicenseFileStage.LOAD)
                {
                    string message = LicenseManagerMessages.GetMessage("LIC_XML_PROPERTY_PARSE_ERROR");
                    QLogger.Instance.ErrorFormat(message, new string[] { "[TimeLimit] or [ProducedAt, NumberOfDays]", "DateTime" });
                    timeLimit.Status = TimeLimitStatus.NO_LICENSE;
                }

                return result;
            }

            return result;
        }

        /// <summary>
        /// The running assembly's release date must be on or before the end date, so support that
        /// ended before this build fails even after ValidateSupport set a status.
        /// </summary>
        private bool IsVersionInSupportWindow()
        {
            DateTime versionReleaseDate = AssemblyUtils.GetVersionReleaseDate();

            bool inSupportWindow = versionReleaseDate <= _endEvaluationOrSupport;

            if (!inSupportWindow)
            {
                string message = LicenseManagerMessages.GetMessage("LIC_FILE_VERIFY_VERSION");
                QLogger.Instance.ErrorFormat(message, new object[] { versionReleaseDate, _endEvaluationOrSupport });
            }

            return inSupportWindow;
        }

        /// <summary>
        /// A missing or unparsable IsProduct resource means an evaluation license.
        /// </summary>
        private static bool GetProductFlag(LicenseSettings licenseSettings)
        {
            //Get isProduct value
            bool isProduct = false;
            string isProductValStr = licenseSettings.IsProductProperty;
            //Default value if it was not supplied is false.
            if (isProductValStr.Equals(string.Empty) || !bool.TryParse(isProductValStr, out isProduct))
                isProduct = false;
            return isProduct;
        }

        /// <summary>
        /// Before the end date, the status becomes IN_EVALUATION with the time left. Afterwards, a
        /// 24-hour grace period applies: ending 10 hours ago passes as IN_EVALUATION, while 30
        /// hours ago sets EVALUATION_ENDED and fails.
        /// </summary>
        private bool ValidateEvaluation(ref TimeLimit timeLimit)
        {
            bool result;
            if (_endEvaluationOrSupport >= DateTime.Now)
            {
                string message = LicenseManagerMessages.GetMessage("LIC_IN_EVALUATION");
                QLogger.Instance.InfoFormat(message, _endEvaluationOrSupport);
                TimeSpan remainingDays = _endEvaluationOrSupport.Subtract(DateTime.Now);
                timeLimit = new TimeLimit(TimeLimitStatus.IN_EVALUATION, remainingDays);
                result = true;
            }
            else
            {
                TimeSpan gracePeriod = DateTime.Now - _endEvaluationOrSupport;

                result = gracePeriod.TotalHours <= GRACE_TIME;

                if (result)
                {
                    string message = LicenseManagerMessages.GetMessage("LIC_IN_GRACE_TIME");
                    QLogger.Instance.Info(message);
                    timeLimit.Status = TimeLimitStatus.IN_EVALUATION;
                }
                else
                {
                    string message = LicenseManagerMessages.GetMessage("LIC_EVALUATION_EXPIRED");
                    QLogger.Instance.InfoFormat(message, _endEvaluationOrSupport);
                    timeLimit.Status = TimeLimitStatus.EVALUATION_ENDED;
                }
            }
            return result;
        }

        /// <summary>
        /// Sets PRODUCT with the time left, or END_OF_SUPPORT once the end date has passed;
        /// Verify's result comes from the release-date check instead.
        /// </summary>
        private void ValidateSupport(ref TimeLimit timeLimit)
        {
            if (_endEvaluationOrSupport >= DateTime.Now)
            {
                string message = LicenseManagerMessages.GetMessage("LIC_IN_SUPPORT");
                QLogger.Instance.InfoFormat(message, _endEvaluationOrSupport);
                TimeSpan remainingDays = _endEvaluationOrSupport.Subtract(DateTime.Now);
                timeLimit = new TimeLimit(TimeLimitStatus.PRODUCT, remainingDays);
            }
            else
            {
                string message = LicenseManagerMessages.GetMessage("LIC_END_OF_SUPPORT");
                QLogger.Instance.InfoFormat(message, _endEvaluationOrSupport);
                timeLimit.Status = TimeLimitStatus.END_OF_SUPPORT;
            }
        }

        /// <summary>
        /// Fails only when the last run time is more than 24 hours ahead of now: 30 hours ahead
        /// fails, 20 hours ahead passes.
        /// </summary>
        private bool ValidateSystemClock(ref TimeLimit timeLimit)
        {
            bool m_ClockAltered = false;
            if (_lastValidationRuntime > DateTime.Now.AddHours(GRACE_TIME))
            {
                m_ClockAltered = true;
                string message = LicenseManagerMessages.GetMessage("LIC_SYSTEM_CLOCK_ALTERED");
                QLogger.Instance.ErrorFormat(message, _lastValidationRuntime, DateTime.Now);
            }
            if (m_ClockAltered)
            {
                timeLimit.Status = TimeLimitStatus.SYSTEM_CLOCK_MODIFIED;
            }
            return !m_ClockAltered;
        }

        public bool Verify(LicenseSettings licenseSettings, LicenseFileStage stage, ref TimeLimit timeLimit)
        {
            bool result = false;
            bool isProduct = GetProductFlag(licenseSettings);

            if (ValidateTimeLimitValue(licenseSettings, isProduct, stage, ref timeLimit))
            {
                if (isProduct)
                {
                    ValidateSupport(ref timeLimit);
                    result = IsVersionInSupportWindow();
                }
                else if (ValidateSystemClock(ref timeLimit))
                {
                    // The clock check above uses the in-memory time; loading the stored time here
                    // repeats the check through UpdateTime.
                    HandleTimeLimitDBValue();
                    result = ValidateEvaluation(ref timeLimit);

                    //Start Task:
                    try
                    {
                        if (LicenseManager.Instance.IsCalledFromInstaller == false)
                        {
                            TimerCallback timerDelegate =
                                new TimerCallback(UpdateTime);

                            // Create a timer that waits 5 seconds,
                            // and then updates every 24 hours
                            System.Threading.Timer tim = new System.Threading.Timer(
                                timerDelegate, null,
                                WAIT_BEFORE_1_ST_INVOCATION_MS, GRACE_TIME_IN_MS);
                            // Keeping the timer in a field stops it from being garbage-collected;
                            // it first fires after 5 seconds and then every 24 hours.
                            _updateTimer = tim;
                            string message = LicenseManagerMessages.GetMessage("LIC_TIMER_TASK_STARTED");
                            QLogger.Instance.InfoFormat(message, DateTime.Now, tim.ToString());
                        }
                    }
                    catch (ArgumentOutOfRangeException ex)
                    {
                        // Timer creation errors are only logged; the evaluation result already
                        // computed is still returned.
                        string message = LicenseManagerMessages.GetMessage("LIC_TIMER_ARGUMENT_OUT_OF_RANGE_EXCEPTION");
                        QLogger.Instance.Error(message, ex);
                    }
                    catch (ArgumentNullException ex)
                    {
                        string message = LicenseManagerMessages.GetMessage("LIC_TIMER_ARGUMENT_NULL_EXCEPTION");
                        QLogger.Instance.Error(message, ex);
                    }
                }
            }

            return result;
        }
    }
}
