/*
 * Platform contract to send one email to several addresses, with an attachment path and a bool
 * result.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
	public interface IEmailService
	{
		bool SendEmail(IEnumerable<string> emailAddresses, string subject, string message, string attachmentPath);
	}
}
