/*
 * Shows the licences held in a LicenseStore in a grid and lets the user add, remove or load
 * built-in licences. Bind rebuilds the grid's binding source from the store, decoding each stored
 * item with a Decrypter into a DrasalixLicenseRow. The three add handlers share one sequence:
 * AddLicense returns an index, ActivateLicense is called with this form, a message is shown if
 * that index is active, then the store is saved and the grid rebound. A grid deletion is mapped
 * back to the store by row index, and the clearingRows flag keeps Bind's own clearing from
 * counting as a deletion.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace Drasalix.License
{
    internal partial class LicenseEditor : Form
    {
        LicenseStore store;
        /// <summary>
        /// True only while Bind empties the binding source, so that licenseGridView_RowsRemoved
        /// ignores the removals this causes.
        /// </summary>
        bool clearingRows;

        public LicenseEditor()
        {
            this.store = new LicenseStore("Unknown", 2005d);

            // Must run before Bind, because Bind fills the binding source this creates.
            InitializeComponent();

            Bind();
        }

        public LicenseEditor(LicenseStore store)
        {
            this.store = store;

            InitializeComponent();

            Bind();
        }

        internal void Bind()
        {
            // Clear raises RowsRemoved on the grid. Without the flag, a store holding 3 licences
            // would see the source drop to 0, the counts would differ, and the handler would
            // delete from the store.
            clearingRows = true;
            drasalixLicenseRowBindingSource.Clear();
            clearingRows = false;

            // One Decrypter is shared by every item decoded in this pass.
            Decrypter decrypter = new Decrypter();

            foreach (LicenseStoreItem licenseStoreItem in store.GetLicenseStoreItemList())
            {
                DrasalixLicense drasalixLicense = licenseStoreItem.GetLicense(decrypter);

                // Rows are added in the store's list order, so grid row i matches store index i,
                // which the removal handler relies on.
                drasalixLicenseRowBindingSource.Add(
                    new DrasalixLicenseRow(store, licenseStoreItem, drasalixLicense));
            }
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                string drasalixLicense = licenseTextBox.Text;
                int index = store.AddLicense(drasalixLicense);

                // An activation that leaves the licence inactive is not treated as an error: no
                // message is shown, but the entry is still saved and listed.
                store.ActivateLicense(this, index);
                if (store.IsActiveLicense(index))
                {
                    MessageBox.Show("Valid active license found for: "
                        + store.GetLicense(index).LicensedTo,
                        "Valid License");
                }

                store.Save();
                this.Bind();
            }
            catch (Exception x)
            {
                // Any exception from adding, activating, saving or rebinding ends here, skipping
                // whatever steps remain in the try.
                MessageBox.Show(this, x.Message, "License Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Blocks the UI thread for three seconds after the error box closes; the demo and
                // express handlers have no such pause.
                Thread.Sleep(3000);
            }

            // Runs after both the success path and the catch, so the wait cursor is always
            // cleared.
            Cursor = Cursors.Default;
        }

        private void licenseGridView_RowsRemoved(object sender, 
            DataGridViewRowsRemovedEventArgs e)
        {
            // Rows removed by Bind's clear, or by the grid clearing itself while its licence rows
            // stay bound (as it does when its window is made or disposed), are not user deletions
            // and must not touch the store.
            if (clearingRows || drasalixLicenseRowBindingSource.Count == store.NumberOfLicenses())
                return;

            // The row index is used as the store index, following Bind's ordering. The Bind that
            // follows clears with clearingRows set, so it does not re-enter this removal.
            store.RemoveLicense(e.RowIndex);
            store.Save();
            Bind();
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        Decrypter decrypter = new Decrypter();
        private void demoButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                // A fixed demo licence text that goes through the same add, activate, save and
                // rebind sequence as typed input.
                string drasalixLicense = 
                    "--- Rapid Layout .NET 2005 : 0DE-0022C-43\n" +
                    "--- begin Drasalix license key ---\n" +
                    "AAGMCmJC29BR3BuNgtbjQR1Ljd0+DldBIESFveUhpHx+EKGu0rX1zD3ieo5qZYyyI62s6fWK2OaHjjRe0LQ4iLPZxQeZipf6n7IAgsQxmBvEN1OpF+nlay4BYXIU/ICYBeYIuLXWR8/ZuGZWMctdBf00vWHyA0nv2eCs/bEyxRCOazUGXRHH8oWSGy6IYbLXduQUPhuUXejvZWMDsI9IgZdT02lTqWacobTOB63HinoPgZydQ3Sh5Gu66DfuTT74YgFJ/zSYGpO6V3tYb2FbcAtCxy6+HTbFiCryvf8p0jzCdQ==--- end key ---";

                int index = store.AddLicense(drasalixLicense);

                store.ActivateLicense(this, index);                
                if (store.IsActiveLicense(index))
                {
                    MessageBox.Show("Valid active license found for: "
                        + store.GetLicense(index).LicensedTo,
                        "Valid License");
                }

                store.Save();
                this.Bind();
            }
            catch (Exception x)
            {
                MessageBox.Show(this, x.Message, "License Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            Cursor = Cursors.Default;
        }

        private void expressButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                // A fixed licence text for the express button, handled the same way as the demo
                // licence.
                string drasalixLicense =
                    "--- Rapid Layout .NET for Visual Studio Express Edition : 0JA-00000-6C\n" +
                    "--- begin Drasalix license key ---\n" +
                    "AAELyzyIAP9yAl4Whg02Vu/Sb0soRGjpRKmBxAoUMykryk8D/EtAWvgEdA0bd940x7GXc7mboAcOkD7WE9PTP9QmuE3IypPeY9F3drulNcxv3w4wlGJz/B4x/yUo2ac62vp+j6zGR81Pg030Vz3dadyu9EBEjUlmBbP56TjC4TNB4kEidQZ7GLQKdTfeRSBd9+TijNFruUNlA506fAq6i53TgjpeFBDhB9NiP968Ccfcx7y3W7yiE4WAgmuGhXL3o1c51gI9UFkd3I4rllcplPoCNCeLllfkUbuB7f09VQDoYiAOQaR/7KrO0a4uvJd+gizB+wt0ocWMRliZ7R71vhiQ5WtL1ml+QUHyevrXdb1zuKdHHaCT89fWSewo5nn2AeA=--- end key ---";

                int index = store.AddLicense(drasalixLicense);

                store.ActivateLicense(this, index);
                if (store.IsActiveLicense(index))
                {
                    MessageBox.Show("Valid active license found for: "
                        + store.GetLicense(index).LicensedTo,
                        "Valid License");
                }

                store.Save();
                this.Bind();
            }
            catch (Exception x)
            {
                MessageBox.Show(this, x.Message, "License Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            Cursor = Cursors.Default;
        }
    }

}
