/*
 * Single package entry of an installation request, filled two ways: XmlSerializer uses the
 * parameterless constructor and public properties, while the XElement constructor parses each
 * field by hand. Each Set method reads the first child with a given name and, on any failure,
 * falls back to a default such as an empty string, 0, false, Guid.Empty or a fallback enum member,
 * so one bad field does not stop the others. XmlInclude registers the subclasses for polymorphic
 * serialization, and SuccessfullyDeserialized reports whether DownloadUrl and VersionString both
 * hold non-blank text.
 */
using TelroTo.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.InstallationRequests.V1
{
	[XmlInclude(typeof(ApplicationProductItem))]
	[XmlInclude(typeof(SecurityCenterSrItem))]
	[XmlInclude(typeof(SecurityCenterCuItem))]
	[XmlInclude(typeof(PatrollerItem))]
	[XmlInclude(typeof(SystemAvailabilityMonitorAgentItem))]
	[XmlInclude(typeof(SecurityCenterSdkItem))]
	[XmlInclude(typeof(MobileItem))]
	[XmlInclude(typeof(GenericItem))]
	[XmlInclude(typeof(StreamvaultItem))]
	[XmlInclude(typeof(PluginItem))]
	public class GpackItem
	{
		/// <summary>
		/// Source element kept for derived constructors, which read their extra fields from it
		/// after this constructor finishes; it stays null for instances built without XML.
		/// </summary>
		protected readonly XElement _xElement;

		public string DownloadUrl { get; set; }

		public string GpackLocation { get; set; }

		/// <summary>
		/// Maps the property to a Key element, the same name SetHash reads in the hand-written
		/// path.
		/// </summary>
		[XmlElement("Key")]
		public string Hash { get; set; }

		public int Id { get; set; }

		public Guid ProductId { get; set; }

		public InstallationProgress InstallationState { get; set; }

		public string InstalledVersionString { get; set; }

		public bool IsInstallable { get; set; }

		public string ItemPath { get; set; }

		public string Name { get; set; }

		public int Order { get; set; }

		public bool PreparationFailed { get; set; }

		public string PrerequisiteHash { get; set; }

		public GpackItemType Type { get; set; }

		public string VersionString { get; set; }

		public int NumberOfRebootsDuringInstallation { get; set; }

		public string InstallationResultDetail { get; set; }

		public string InstallationSteps { get; set; }

		public List<GusErrorCode> ErrorCodes { get; set; }

		/// <summary>
		/// Parameterless constructor needed by XmlSerializer; it leaves every property at its type
		/// default and _xElement null.
		/// </summary>
		public GpackItem()
		{
		}

		public GpackItem(XElement xElement)
		{
			// Stored before any Set call because each one reads from this field.
			_xElement = xElement;
			SetProductId();
			SetDownloadUrl();
			SetGpackLocation();
			SetHash();
			SetId();
			SetInstallationState();
			SetInstalledVersionString();
			SetIsInstallable();
			SetItemPath();
			SetName();
			SetOrder();
			SetPreparationFailed();
			SetPrerequisiteHash();
			SetType();
			SetVersionString();
			SetNumberOfRebootsDuringInstallation();
			SetInstallationResultDetail();
			SetInstallationSteps();
			SetErrorCodes();
		}

		private void SetProductId()
		{
			try
			{
				string productIdString = _xElement.Elements("ProductId").FirstOrDefault().Value;
				Guid productId;
				// TryParse turns a malformed id into Guid.Empty without throwing; a missing
				// element instead throws on .Value and also ends at Guid.Empty.
				ProductId = Guid.TryParse(productIdString, out productId) ? productId : Guid.Empty;
			}
			catch
			{
				ProductId = Guid.Empty;
			}
		}

		private void SetDownloadUrl()
		{
			try
			{
				string downloadUrl = _xElement.Elements("DownloadUrl").FirstOrDefault().Value;
				DownloadUrl = downloadUrl;
			}
			catch
			{
				DownloadUrl = "";
			}
		}

		private void SetGpackLocation()
		{
			try
			{
				string gpackLocation = _xElement.Elements("GpackLocation").FirstOrDefault().Value;
				GpackLocation = gpackLocation;
			}
			catch
			{
				GpackLocation = "";
			}
		}

		private void SetHash()
		{
			try
			{
				string hash = _xElement.Elements("Key").FirstOrDefault().Value;
				Hash = hash;
			}
			catch
			{
				Hash = "";
			}
		}

		private void SetId()
		{
			try
			{
				// int.Parse throws on blank, non-numeric or out-of-range text such as
				// "3000000000", and the catch then sets 0; Order and
				// NumberOfRebootsDuringInstallation follow the same rule.
				int id = int.Parse(_xElement.Elements("Id").FirstOrDefault().Value);
				Id = id;
			}
			catch
			{
				Id = 0;
			}
		}

		private void SetInstallationState()
		{
			try
			{
				InstallationProgress installationState;
				// Enum.TryParse accepts a member name or any numeric string, even one no member
				// has; an unmatched name gives InstallationNotStarted, as a missing element does
				// through the catch.
				if (Enum.TryParse(_xElement.Elements("InstallationState").FirstOrDefault().Value, out installationState))
				{
					InstallationState = installationState;
				}
				else
				{
					InstallationState = InstallationProgress.InstallationNotStarted;
				}
			}
			catch
			{
				InstallationState = InstallationProgress.InstallationNotStarted;
			}
		}

		private void SetInstalledVersionString()
		{
			try
			{
				string installedVersionString = _xElement.Elements("InstalledVersionString").FirstOrDefault().Value;
				InstalledVersionString = installedVersionString;
			}
			catch
			{
				InstalledVersionString = "";
			}
		}

		private void SetIsInstallable()
		{
			try
			{
				// bool.Parse accepts "True" or "False" in any case, ignoring surrounding white
				// space; "1" or "yes" throw and leave false.
				bool isInstallable = bool.Parse(_xElement.Elements("IsInstallable").FirstOrDefault().Value);
				IsInstallable = isInstallable;
			}
			catch
			{
				IsInstallable = false;
			}
		}

		private void SetItemPath()
		{
			try
			{
				string itemPath = _xElement.Elements("ItemPath").FirstOrDefault().Value;
				ItemPath = itemPath;
			}
			catch
			{
				ItemPath = "";
			}
		}

		private void SetName()
		{
			try
			{
				string name = _xElement.Elements("Name").FirstOrDefault().Value;
				Name = name;
			}
			catch
			{
				Name = "";
			}
		}

		private void SetOrder()
		{
			try
			{
				int order = int.Parse(_xElement.Elements("Order").FirstOrDefault().Value);
				Order = order;
			}
			catch
			{
				Order = 0;
			}
		}

		private void SetPreparationFailed()
		{
			try
			{
				bool preparationFailed = bool.Parse(_xElement.Elements("PreparationFailed").FirstOrDefault().Value);
				PreparationFailed = preparationFailed;
			}
			catch
			{
				PreparationFailed = false;
			}
		}

		private void SetPrerequisiteHash()
		{
			try
			{
				string prerequisiteHash = _xElement.Elements("PrerequisiteHash").FirstOrDefault().Value;
				PrerequisiteHash = prerequisiteHash;
			}
			catch
			{
				PrerequisiteHash = "";
			}
		}

		private void SetType()
		{
			try
			{
				GpackItemType type;
				// Unknown type names fall back to GpackItemType.None, as a missing element does.
				if (Enum.TryParse(_xElement.Elements("Type").FirstOrDefault().Value, out type))
				{
					Type = type;
				}
				else
				{
					Type = GpackItemType.None;
				}
			}
			catch
			{
				Type = GpackItemType.None;
			}
		}

		private void SetVersionString()
		{
			try
			{
				string versionString = _xElement.Elements("VersionString").FirstOrDefault().Value;
				VersionString = versionString;
			}
			catch
			{
				VersionString = "";
			}
		}

		private void SetNumberOfRebootsDuringInstallation()
		{
			try
			{
				int numberOfRebootsDuringInstallation = int.Parse(_xElement.Elements("NumberOfRebootsDuringInstallation").FirstOrDefault().Value);
				NumberOfRebootsDuringInstallation = numberOfRebootsDuringInstallation;
			}
			catch
			{
				NumberOfRebootsDuringInstallation = 0;
			}
		}

		private void SetInstallationResultDetail()
		{
			try
			{
				string installationResultDetail = _xElement.Elements("InstallationResultDetail").FirstOrDefault().Value;
				InstallationResultDetail = installationResultDetail;
			}
			catch
			{
				InstallationResultDetail = "";
			}
		}

		private void SetInstallationSteps()
		{
			try
			{
				string installationSteps = _xElement.Elements("InstallationSteps").FirstOrDefault().Value;
				InstallationSteps = installationSteps;
			}
			catch
			{
				InstallationSteps = "";
			}
		}

		private void SetErrorCodes()
		{
			try
			{
				// Only GusErrorCode children of the first ErrorCodes element are read; values that
				// fail to parse are skipped, and duplicates are kept, so three children with one
				// unparseable give a list of two.
				XElement errorCodesNode = _xElement.Elements("ErrorCodes").FirstOrDefault();
				var errorCodeValue = new List<GusErrorCode>();
				// If ErrorCodes is absent, errorCodesNode is null and this loop throws, so the
				// catch substitutes an empty list; either way the property ends non-null.
				foreach (XElement errorCodeElement in errorCodesNode.Elements("GusErrorCode"))
				{
					GusErrorCode errorCodeEnum;
					if (Enum.TryParse(errorCodeElement.Value, out errorCodeEnum))
					{
						errorCodeValue.Add(errorCodeEnum);
					}
				}
				ErrorCodes = errorCodeValue;
			}
			catch
			{
				ErrorCodes = new List<GusErrorCode>();
			}
		}

		/// <summary>
		/// Returns <see langword="true"/> if the deserialization has been successful, otherwise <see langword="false"/>.
		/// </summary>
		public bool SuccessfullyDeserialized()
		{
			// Both fields default to an empty string when their element is missing, which this
			// check rejects along with null or whitespace-only text.
			return !string.IsNullOrWhiteSpace(DownloadUrl)
				&& !string.IsNullOrWhiteSpace(VersionString);
		}
	}
}
