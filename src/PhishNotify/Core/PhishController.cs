using System;
using System.Collections.Generic;
using System.Linq;
using AngleSharp;
using AngleSharp.Dom;
using AngleSharp.Io;
using Microsoft.Office.Interop.Outlook;
using MimeKit;
using Attachment = Microsoft.Office.Interop.Outlook.Attachment;

namespace PhishNotify.Core
{
	public class PhishController
	{
		private const string SIQPhishReportedTag = "siq-phish-reported";
		private readonly string _outlookVersion;
		private readonly string _outlookUserEmail;
		private PhishSettings _lastSettings;
		public PhishController(string outlookVersion, string outlookUserEmail)
		{
			_outlookVersion = outlookVersion;
			_outlookUserEmail = outlookUserEmail;
        }
        public async void CheckLicense(
			OlExchangeConnectionMode mode,
			Action<bool> callback)
		{
			var settings = new PhishSettings(_outlookVersion, _outlookUserEmail);
			var result = await PhishApiEndpoint.GetSettings(settings);
			_reportError(result, mode);
			callback(result == OperationResult.Ok);
            if (result == OperationResult.Ok)
			{
                _lastSettings = settings;
            }
		}

		public void ReportPhish(Application app, IEnumerable<MailItem> messages)
		{
			var settings = new PhishSettings(_outlookVersion, _outlookUserEmail);
			// _reportError returns true for every result except Ok, so a failed settings call
			// stops the report before any mail is touched.
			if (_reportError(PhishApiEndpoint.GetSettings(settings).Result))
			{
				return;
			}

			var items = messages.ToList();
			var isMultiSubmit = items.Count > 1;
			// Several mails get one summary box instead of one box per mail: three selected mails
			// show a single box, while a single mail gets a box chosen by its test id.
			if (isMultiSubmit)
			{
				_showInfo(settings.MultiSubmitMessage);
            }

			items.ForEach(m =>
			{
				var emailMessage = MailConversionTools._mailItemToEmailMessage(m, app);
				var phishId = _phishTestId(emailMessage);
                if (!isMultiSubmit)
				{
	                _showInfo(string.IsNullOrWhiteSpace(phishId) ? settings.ReportEmailMessage : settings.PhishDetectMessage);
				}
                // A mail that carries a test image id is reported by the key and that id alone;
                // any other mail is uploaded whole.
                var result = string.IsNullOrWhiteSpace(phishId)
	                ? PhishApiEndpoint.ReportPhish(emailMessage, settings).Result
	                : PhishApiEndpoint.ReportTestPhish(settings.Key, phishId).Result;

				if(result == OperationResult.Ok)
				{
					// The third argument, true, is AddToFolderFields and not the value, so the
					// next step sets Value to true. Save errors are ignored so the move or delete
					// below still runs.
					m.UserProperties.Add(SIQPhishReportedTag, OlUserPropertyType.olYesNo, true, OlFormatYesNo.olFormatYesNoTrueFalse);
					m.UserProperties[SIQPhishReportedTag].Value = true;
					try { m.Save(); } catch (System.Exception) { }
					try
					{
						// EmailAction is compared without regard to case: "Spam" moves the mail to
						// the Junk folder, "trash" deletes it, and any other value leaves it in
						// place.
						if (settings.EmailAction.Equals("spam", StringComparison.InvariantCultureIgnoreCase))
						{
							m.Move(app.ActiveExplorer().Session.GetDefaultFolder(OlDefaultFolders.olFolderJunk));
						}
						if(settings.EmailAction.Equals("trash", StringComparison.InvariantCultureIgnoreCase))
						{
							m.Delete();
						}
					}
					catch (System.Exception) { }
                }
				// This runs for each mail, so each failing mail raises its own box, while Ok is
				// silent.
				_reportError(result);
			});
		}
        public void FixMessage(Application app, object item)
		{
	        if(_lastSettings == null)
	        {
		        return;
	        }
			// Only a message that this add-in has reported loses its links.
			if (!_lastSettings.RemoveLinks || !(item is MailItem m) || !true.Equals(m.UserProperties[SIQPhishReportedTag]?.Value))
			{
				return;
			}
			var document = _parseHtml(m.HTMLBody);
			document.Links.ToList().ForEach(link => link.RemoveAttribute("href"));
			m.HTMLBody = document.DocumentElement.OuterHtml;
			m.Save();
		}

		#region HELPERS
		/// <summary>
		/// Only olCachedOffline and olCachedDisconnected count as offline; olOffline (100) counts
		/// as online here.
		/// </summary>
		private static bool _isOutlookOnline(OlExchangeConnectionMode mode)
		{
			return mode != OlExchangeConnectionMode.olCachedOffline
			       && mode != OlExchangeConnectionMode.olCachedDisconnected;
		}
        private static readonly Action<string> _showError = msg => System.Windows.Forms.MessageBox.Show(msg, "Brivetor IQ PhishNotify", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        private static readonly Action<string> _showInfo = msg => System.Windows.Forms.MessageBox.Show(msg, "Brivetor IQ PhishNotify", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        
        /// <summary>
        /// Returns the data-id of the first img whose id is siq-image, or null when there is no
        /// such image or it has no data-id.
        /// </summary>
        public string _phishTestId(EmailMessage mail)
		{
			var img = _parseHtml(mail.HtmlContent).QuerySelector("img[id='siq-image']");
			return img == null || !img.HasAttribute("data-id") ? null : img.GetAttribute("data-id");
        }
        /// <summary>
        /// Parses an HTML body with AngleSharp, blocking until done.
        /// </summary>
        private static IDocument _parseHtml(string html)
        {
			var context = BrowsingContext.New(Configuration.Default);
			return context.OpenAsync(r => { r.Content(html); }).Result;
        }
        /// <summary>
        /// Returns false only for Ok. For network errors a box appears only when the mode counts as
        /// online, and the default mode counts as online, so a caller that passes no mode always
        /// sees network errors. UnknownPhisihingId falls through to the generic message.
        /// </summary>
        private static bool _reportError(OperationResult operationResult, OlExchangeConnectionMode mode = OlExchangeConnectionMode.olCachedConnectedFull)
		{
			switch (operationResult)
			{
				case OperationResult.Ok:
					return false;
				case OperationResult.NetworkError:
					if (_isOutlookOnline(mode))
					{
						_showError("A connection to Brivetor IQ could not be made. Please check your network connection and contact your administrator if the issue persists.");
					}
					break;
				case OperationResult.InvalidKey:
					_showError("Your license key is invalid, please reinstall with a valid license key or contact your administrator.");
					break;
				case OperationResult.InvalidParameters:
					_showError("There is an error with your PhishNotify add-in configuration, please contact your administrator.");
					break;
				default:
					_showError("Unknown error happened.");
					break;
			}

			return true;
		}
        #endregion
    }
}
