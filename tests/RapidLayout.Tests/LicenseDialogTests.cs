/*
 * Tests the licence dialogs and the licence rules behind them. The dialog tests open each form,
 * take its layout panel and check where the named controls land, including after the form is
 * resized. The rule tests build licences in memory from key-value property messages and run them
 * through serial checks and the store's validation. They check the exact messages for expired,
 * older-version and wrong-edition licences.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Drasalix.License;
using Drasalix.RapidLayout;
using Xunit;

namespace RapidLayout.Tests {
	public class LicenseDialogTests {
		static RapidLayoutPanel panelOf(Form form) {
			return (RapidLayoutPanel)form.Controls[0];
		}

		static Control named(Control parent, string name) {
			// Looks up direct children only, by name.
			return parent.Controls[name];
		}

		[Fact]
		public void ActivationMessageIsPackedWithItsButtonsInARowAtTheBottomRight() {
			using (ActivationMessage message = new ActivationMessage()) {
				RapidLayoutPanel panel = panelOf(message);
				Rectangle inside = panel.ClientRectangle;
				foreach (Control control in panel.Controls) {
					// Every control must fit inside the panel and none may overlap another.
					Assert.True(inside.Contains(control.Bounds), control.Name + " " + control.Bounds + " outside " + inside);
					foreach (Control other in panel.Controls) {
						Assert.True(control == other || !control.Bounds.IntersectsWith(other.Bounds), control.Name + " overlaps " + other.Name);
					}
				}
				Control cancel = named(panel, "cancelButton");
				Control alternative = named(panel, "emailButton");
				Control ok = named(panel, "internetButton");
				Assert.Equal(cancel.Top, alternative.Top);
				Assert.Equal(ok.Top, alternative.Top);
				Assert.True(cancel.Right < alternative.Left && alternative.Right < ok.Left);
				// The last button in the row sits at the preferred border gap of 5 from the
				// panel's right and bottom edges.
				Assert.Equal(inside.Right - 5, ok.Right);
				Assert.Equal(inside.Bottom - 5, ok.Bottom);
				Assert.Equal(cancel.Width, ok.Width);
			}
		}

		[Fact]
		public void AlternativeActivationTextBoxTakesTheSlackWhenTheFormGrows() {
			using (AlternativeActivation activation = new AlternativeActivation(null, null)) {
				RapidLayoutPanel panel = panelOf(activation);
				Control text = named(panel, "activationTextBox");
				Control activate = named(panel, "activateButton");
				Size before = text.Size;
				int buttonHeight = activate.Height;
				// Growing the client area must give the whole change in both directions to the
				// text box while the button keeps its height.
				activation.ClientSize += new Size(100, 60);
				Assert.Equal(before + new Size(100, 60), text.Size);
				Assert.Equal(buttonHeight, activate.Height);
				Assert.Equal(panel.ClientSize.Height - 5, activate.Bottom);
			}
		}

		[Fact]
		public void LicenseEditorListsNoLicenceAndTheStoreRefusesTextAndTheDemoKey() {
			LicenseStore store = new LicenseStore("Unknown", 2005.2);
			using (LicenseEditor editor = new LicenseEditor(store)) {
				DataGridView grid = (DataGridView)named(panelOf(editor), "licenseGridView");
				Assert.Equal(0, grid.Rows.Count);
			}
			// Text that is not a licence file, and the key-shaped block below, are both rejected
			// with the same message, and neither is stored.
			Exception pasted = Assert.Throws<Exception>(() => store.AddLicense("not a licence"));
			Assert.Equal("Invalid license file", pasted.Message);
			Exception demo = Assert.Throws<Exception>(() => store.AddLicense(
				"--- Rapid Layout .NET 2005 : 0DE-0022C-43\n" +
				"--- begin Drasalix license key ---\n" +
				"AAGMCmJC29BR3BuNgtbjQR1Ljd0+DldBIESFveUhpHx+EKGu0rX1zD3ieo5qZYyyI62s6fWK2OaHjjRe0LQ4iLPZxQeZipf6n7IAgsQxmBvEN1OpF+nlay4BYXIU/ICYBeYIuLXWR8/ZuGZWMctdBf00vWHyA0nv2eCs/bEyxRCOazUGXRHH8oWSGy6IYbLXduQUPhuUXejvZWMDsI9IgZdT02lTqWacobTOB63HinoPgZydQ3Sh5Gu66DfuTT74YgFJ/zSYGpO6V3tYb2FbcAtCxy6+HTbFiCryvf8p0jzCdQ==--- end key ---"));
			Assert.Equal("Invalid license file", demo.Message);
			Assert.Equal(0, store.NumberOfLicenses());
		}
	}

	public class LicenseRuleTests {
		[Fact]
		public void SerialChecksumIsVerified() {
			string serial = SerialNumber.CreateSerial("0AB", 42);
			// The number 42 is written as five hex digits, 0002A, after the three-character
			// prefix.
			Assert.StartsWith("0AB-0002A-", serial);
			Assert.True(SerialNumber.IsValidSerial(serial));
			Assert.True(SerialNumber.IsValidSerial(serial.ToLower()));
			// Whatever the last two characters are, they are replaced by a different pair, so the
			// checksum must fail.
			string wrongSum = serial.Substring(0, serial.Length - 2) + (serial.EndsWith("00") ? "01" : "00");
			Assert.False(SerialNumber.IsValidSerial(wrongSum));
			Assert.False(SerialNumber.IsValidSerial(SerialNumber.CreateSerial("1AB", 42)));
			Assert.False(SerialNumber.IsValidSerial("0AB-002A-00"));
			Assert.False(SerialNumber.IsValidSerial("0AB"));
			Assert.False(new SerialNumber(SerialNumber.CreateSerial("0DE", 1)).IsValid("Single User License"));
		}

		[Fact]
		public void PropertiesMessageRoundTripsTextNamesAndDates() {
			PropertiesMessage message = new PropertiesMessage();
			message["N"] = PropertiesMessage.UnicodeToBytes("Zoë");
			message["X"] = PropertiesMessage.EncodeDate(new DateTime(2026, 3, 9));
			PropertiesMessage read = new PropertiesMessage(message.Encode());
			Assert.Equal("Zoë", PropertiesMessage.BytesToUnicode(read["N"]));
			// Dates are stored as eight digits, year, month and day, and a shorter string decodes
			// to the Unix epoch instead of throwing.
			Assert.Equal("20260309", read["X"]);
			Assert.Equal(new DateTime(2026, 3, 9), PropertiesMessage.DecodeDate(read["X"]));
			Assert.Equal(new DateTime(1970, 1, 1), PropertiesMessage.DecodeDate("2026"));
			Assert.Null(read["missing"]);
		}

		/// <summary>
		/// Builds a licence for the fixed test serial, issued today, with the edition and expiry
		/// entries added only when given.
		/// </summary>
		static DrasalixLicense licence(string version, string edition, DateTime? expiry) {
			PropertiesMessage message = new PropertiesMessage();
			message["N"] = PropertiesMessage.UnicodeToBytes("Test");
			message["V"] = version;
			message["S"] = SerialNumber.CreateSerial("0AB", 7);
			message["G"] = PropertiesMessage.EncodeDate(DateTime.Now);
			if (edition != null) {
				message["E"] = edition;
			}
			if (expiry.HasValue) {
				message["X"] = PropertiesMessage.EncodeDate(expiry.Value);
			}
			return new DrasalixLicense(message);
		}

		[Fact]
		public void StoreValidatesExpiryVersionAndEdition() {
			LicenseStore store = new LicenseStore("Professional", 2005.2);
			// An empty string means valid. A newer version, and an edition in different letter
			// case with a future expiry, both pass.
			Assert.Equal("", store.ValidateLicense(licence("2005.2", null, null)));
			Assert.Equal("", store.ValidateLicense(licence("2006", "professional", DateTime.Now.AddDays(3))));
			string expired = store.ValidateLicense(licence("2005.2", null, new DateTime(2020, 1, 2)));
			Assert.StartsWith("License has expired; expiry date ", expired);
			Assert.Equal("License for older version of the product; version 2005.1. ", store.ValidateLicense(licence("2005.1", null, null)));
			DrasalixLicense express = licence("2005.2", "Express", null);
			// A licence for another edition fails here with its message, yet the store still
			// reports it as valid for some other edition.
			Assert.Equal("License is only valid for Express edition of Visual Studio. This edition:Professional. ", store.ValidateLicense(express));
			Assert.True(store.IsValidForAnotherEdition(express));
			Assert.Equal("Unknown", new LicenseStore(null, 2005.2).Edition);
		}
	}
}
