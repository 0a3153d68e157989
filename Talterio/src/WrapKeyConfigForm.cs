/*
 * Lets the user pick certificates from a Windows certificate store and add them to, or remove them
 * from, a shared WrapKeyList, which listViewWrapKeys mirrors. Load restores the location and store
 * name from settings, and the location handler rebuilds the store name combo. The store name
 * handler then opens that store read-only and lists its certificates, checking each with
 * verifyCert. Every add or delete changes wrapKeyList at once and then calls syncWrapKeyConfig to
 * rebuild the selected list from it. One context menu serves both lists and acts on whichever
 * ListView getCurrentListView finds focused; OK saves the combo choices and view modes, and
 * closing reloads settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Security.Permissions;
using ObnoDex;
using System.Security.Cryptography.Xml;
using System.Security;

namespace Talterio
{
    /// <summary>
    /// 鍵保管用証明書構成編集ボタンを操作するダイアログ。
    /// </summary>
	public class WrapKeyConfigForm : Form
	{
		/// <summary>
		/// These indices must match the order of SetKeyName in both image lists (0 through 4), or
		/// items get the wrong icon.
		/// </summary>
		const int CertWithKeyImageIndex = 0;
		const int CertWithoutKeyImageIndex = 1;
		/// <summary>
		/// Used for every key container entry, by both addKeyContWithProv and addKeyContWithAlg,
		/// whatever the key's state.
		/// </summary>
		const int KeyContImageIndex = 2;
		/// <summary>
		/// The two gray indices are chosen by addCert when verifyCert returns false, so they mark
		/// invalid certificates rather than missing ones.
		/// </summary>
		const int GrayCertWithKeyImageIndex = 3;
		const int GrayCertWithoutKeyImageIndex = 4;

		/// <summary>
		/// Read in Load, written and saved in btnOk_Click, and reloaded in FormClosing; all three
		/// work on this same object.
		/// </summary>
		private Properties.Settings settings;
		/// <summary>
		/// Edited in place by addWrapKeyItem and toolStripMenuItemDelItem_Click as soon as the user
		/// acts. Nothing in this form undoes those changes on Cancel, because FormClosing reloads
		/// only settings.
		/// </summary>
		private WrapKeyList wrapKeyList;
		/// <summary>
		/// Both arguments are kept by reference, not copied, so the caller sees every change made
		/// to wrapKeyList.
		/// </summary>
		internal WrapKeyConfigForm(WrapKeyList wrapKeyList, Properties.Settings settings)
		{
			InitializeComponent();
			this.settings = settings;
			this.wrapKeyList = wrapKeyList;

			// DoubleClick and the menu's Opening event are wired only here, not in
			// InitializeComponent.
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(contextMenuStrip_Opening);
			this.listViewWrapKeys.DoubleClick += new EventHandler(listViewWrapKeys_DoubleClick);
			this.listViewWrapKeys.SelectedIndexChanged += new EventHandler(listViewWrapKeys_SelectedIndexChanged);
			this.listViewCerts.DoubleClick += new EventHandler(listViewCerts_DoubleClick);
			this.listViewCerts.SelectedIndexChanged += new EventHandler(listViewCerts_SelectedIndexChanged);
		}

		/// <summary>
		/// The order of steps matters: location first, then store name, then the view modes, and
		/// the selected list last.
		/// </summary>
		private void WrapKeyConfigForm_Load(object sender, EventArgs e)
		{
			try
			{
				Trace.WriteLine(GetType() + "を表示します。", GetType().Name);
				this.Icon = Properties.Resources.appicon;

				this.comboBoxStoreLocation.Items.Add(UtilFuncs.makeComboItem("現在のユーザー", StoreLocation.CurrentUser));
				this.comboBoxStoreLocation.Items.Add(UtilFuncs.makeComboItem("ローカルマシン全体", StoreLocation.LocalMachine));
				// Setting SelectedIndex only raises the event when the index changes, so the
				// handler is called explicitly. This makes sure the store name combo is filled
				// before it is used below.
				selectComboBox(comboBoxStoreLocation, settings.SelectedStoreLocation);
				comboBoxStoreLocation_SelectedIndexChanged(sender, e);

				// This depends on the store name combo having been filled by the location handler
				// call above.
				selectComboBox(comboBoxStoreName, settings.SelectedStoreName);
				comboBoxStoreName_SelectedIndexChanged(sender, e);
				// The view modes are restored here and only written back by btnOk_Click, so a view
				// change made with the menu is lost on Cancel.
				listViewCerts.View = settings.CertViewType;
				listViewWrapKeys.View = settings.WrapKeyViewType;

				syncWrapKeyConfig();
			}
			catch (Exception ex)
			{
				// A failure part way leaves the form open with whatever was filled before the
				// exception.
				MsgBox.reportException(this, ex);
			}
		}

		/// <summary>
		/// Only traces; the settings are restored in FormClosing, which runs before this.
		/// </summary>
		private void WrapKeyConfigForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			Trace.WriteLine(GetType() + "を閉じました。", GetType().Name);
		}

		private void WrapKeyConfigForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Reload throws away unsaved settings changes, including the checkbox value that the
			// data binding writes as soon as it is clicked. After OK, Save has already run, so
			// Reload keeps the saved values; Cancel or closing the window reverts them.
			settings.Reload();
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			try
			{
				// The combo item text is stored here, and selectComboBox later looks it up with
				// FindStringExact. The item text must therefore stay the same between runs, or the
				// saved choice falls back to index 0.
				settings.SelectedStoreLocation = comboBoxStoreLocation.SelectedItem.ToString();
				settings.SelectedStoreName = comboBoxStoreName.SelectedItem.ToString();
				settings.CertViewType = listViewCerts.View;
				settings.WrapKeyViewType = listViewWrapKeys.View;
				// Save writes every settings value, including the checkbox value the data binding
				// has already set.
				settings.Save();
				// Closing raises FormClosing, whose Reload must read back what was just saved.
				this.DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this,ex);
			}
		}

		/// <summary>
		/// If the saved text is not found, the first item is selected. This assumes the combo is
		/// not empty.
		/// </summary>
		private void selectComboBox(ComboBox comb, string val)
		{
			// FindStringExact returns -1 when no item's text matches, which sends control to the
			// fallback below.
			int i = comb.FindStringExact(val);
			if (i >= 0)
			{
				comb.SelectedIndex = i;
				return;
			}
			comb.SelectedIndex = 0;
		}

		/// <summary>
		/// Rebuilds listViewWrapKeys from wrapKeyList in list order, tagging each row with its
		/// WrapKeyListItem. The rebuild loses the current selection.
		/// </summary>
		private void syncWrapKeyConfig()
		{
			// The previous cursor is restored in finally, so an exception from an unknown item
			// type does not leave the wait cursor showing.
			Cursor oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// 選択済証明書リストと選択用証明書リストは再描画する段階で
				// 証明書ストアを再走査しているので、ここではしない。
				listViewWrapKeys.Items.Clear();
				foreach (WrapKeyListItem item in wrapKeyList.items)
				{
					switch (item.type)
					{
						case WrapKeyListItem.Type.Cert:
							// Because the target is listViewWrapKeys, the validity filter in
							// addCert does not skip this row; an invalid chosen certificate stays
							// visible with a gray icon.
							addCert(item.getWrapKeyCertParam().cert, listViewWrapKeys, item);
							break;
						
						case WrapKeyListItem.Type.Csp:
							// Columns show the key container name and the provider name.
							addKeyContWithProv(item.getWrapKeyCspParam().cspParam, listViewWrapKeys, item);
							break;
						
						default:
							// Callers catch this exception and report it. Items added before the
							// unknown one stay in the list.
							throw new Exception("Unknown Type(" + item.type + ")");
					}
				}
			}
			finally
			{
				Cursor.Current = oldCursor;
			}
		}

		/// <summary>
		/// Rebuilds the store name combo for the new location. The certificate list is reloaded
		/// through the store name handler when the selection is set below.
		/// </summary>
		private void comboBoxStoreLocation_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// The index is read before Clear, because clearing the items also clears the
				// selection.
				int si = comboBoxStoreName.SelectedIndex;
				comboBoxStoreName.Items.Clear();
				string defSelectStoreName = "";
				// StoreNames is a flat list of pairs: the display text at each even index and the
				// store name at the odd index after it. An odd count makes i + 1 go out of range,
				// and the exception is reported to the user.
				for (int i = 0; i < settings.StoreNames.Count; i += 2)
				{
					comboBoxStoreName.Items.Add(UtilFuncs.makeComboItem(settings.StoreNames[i], settings.StoreNames[i + 1]));
					// The entry whose store name equals StoreName.My is remembered as the default
					// when nothing was selected yet.
					if (settings.StoreNames[i + 1] == StoreName.My.ToString())
					{
						defSelectStoreName = settings.StoreNames[i];
					}
				}
				// The old index is kept across a location change. Both locations build their lists
				// from the same StoreNames, so the index points at the same store.
				if (si >= 0)
				{
					// Since the items were just cleared, assigning an index changes the selection
					// and raises comboBoxStoreName_SelectedIndexChanged, which lists the
					// certificates of the new location.
					comboBoxStoreName.SelectedIndex = si;
				}
				else
				{
					// あからじめinitializeしておいた好みのストアを選択しておく。
					si = comboBoxStoreName.FindString(defSelectStoreName);
					comboBoxStoreName.SelectedIndex = si;
				}
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this,ex);
			}
		}

		/// <summary>
		/// Rebuilds listViewCerts from the chosen location and store. Each row's tag is the
		/// certificate itself, which later tells addWrapKeyItem and toolStripMenuItemOpen_Click
		/// what the row holds.
		/// </summary>
		private void comboBoxStoreName_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				StoreLocation loc = StoreLocation.CurrentUser;
				string name = StoreName.My.ToString();
				// With no selection, the current user's My store is used.
				if (comboBoxStoreLocation.SelectedItem != null)
				{
					loc = ((ComboItem<StoreLocation>)comboBoxStoreLocation.SelectedItem).value;
				}
				if (comboBoxStoreName.SelectedItem != null)
				{
					name = ((ComboItem<String>)comboBoxStoreName.SelectedItem).value;
				}
				// The using block closes the store when listing ends; the certificate objects stay
				// reachable through the list item tags.
				using (X509Store st = new X509Store(name, loc))
				{
					// The store is opened read-only because the dialog only lists certificates and
					// never changes the store.
					st.Open(OpenFlags.ReadOnly);

					listViewCerts.Items.Clear();
					//現在ストアにある証明書を追加する。
					foreach (X509Certificate2 cert in st.Certificates)
					{
						addCert(cert, listViewCerts,cert);
					}
				}
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this, ex);
			}
		}

		/// <summary>
		/// The data binding writes the new value to settings on the same click, so the rebuild sees
		/// the current checkbox state.
		/// </summary>
		private void checkBoxShowOnlyValidCertificate_CheckedChanged(object sender, EventArgs e)
		{
			// The validity filter is applied while items are added, so the list must be rebuilt
			// from the store for the checkbox change to take effect.
			comboBoxStoreName_SelectedIndexChanged(sender, e);
		}

		/// <summary>
		/// Returns the new item, or null when the certificate is skipped by the filter. Callers in
		/// this form ignore the return value.
		/// </summary>
		private ListViewItem addCert(X509Certificate2 cert, ListView listView, object tag)
		{
			String subject = cert.Subject;
			String issuer = cert.Issuer;
			// verifyCert runs for every certificate listed, so the chain is built once per row
			// each time a list is rebuilt.
			bool valid = verifyCert(cert);
			// Invalid store certificates are skipped only while the filter is on. Otherwise, and in
			// the chosen list, they are still listed, with a gray icon.
			if (!valid && checkBoxShowOnlyValidCertificate.Checked && listView == listViewCerts)
			{
				Trace.WriteLine(
					"証明書(" + cert.Subject + ")は検証に失敗しました。スキップします。",
					GetType().Name);
				return null;
			}
			Trace.WriteLineIf(valid, "証明書(" + cert.Subject + ")は有効な証明書でした。", GetType().Name);
			Trace.WriteLineIf(!valid, "証明書(" + cert.Subject + ")は無効な証明書でした。", GetType().Name);
			//証明書ストアに保存されているかどうか
			int image;
			try
			{
				// Only the throw matters here. If findCertFromStore throws, the "without key"
				// image is used instead; the return value is ignored.
				WrapKeyCertParam.findCertFromStore(cert);
				// Worked case: a valid certificate that findCertFromStore finds gets index 0,
				// while an invalid one that makes it throw gets index 4.
				image = (valid) ? CertWithKeyImageIndex : GrayCertWithKeyImageIndex;
			}
			catch (Exception)
			{
				image = (valid) ? CertWithoutKeyImageIndex : GrayCertWithoutKeyImageIndex;
			}

			// The two strings fill the two columns, subject first and issuer second.
			ListViewItem newItem = new ListViewItem(new String[] { subject, issuer }, image);

			newItem.Tag = tag;
			listView.Items.Add(newItem);
			return newItem;
		}

		/// <summary>
		/// Checks in two stages: the critical KeyUsage bits first, then a chain build with the
		/// revocation options from settings. It returns false at the first stage that fails.
		/// </summary>
		private bool verifyCert(X509Certificate2 cert)
		{
			Trace.WriteLine("証明書(" + cert.Subject + ")を検証します。", GetType().Name);

			// Only a KeyUsage extension marked critical can reject a certificate here. A
			// certificate with no KeyUsage, or a non-critical one, goes on to the chain check.
			foreach (X509Extension ext in cert.Extensions)
			{
				X509KeyUsageExtension keyUsage = ext as X509KeyUsageExtension;
				// 公開鍵が暗号化に使用できる証明書であることをチェックする。
				if (keyUsage != null
					&& keyUsage.Critical)
				{
					// For example, a critical KeyUsage with only DigitalSignature set ANDs to zero
					// against this mask and is rejected.
					X509KeyUsageFlags keyUsageBits =
						X509KeyUsageFlags.DataEncipherment |
						X509KeyUsageFlags.KeyEncipherment;
					// Either DataEncipherment or KeyEncipherment is enough; the certificate is
					// rejected only when neither bit is set.
					if ((keyUsage.KeyUsages & keyUsageBits) == 0)
					{
						Trace.WriteLine(
							"証明書(" + cert.Subject + ")はKeyUsageが不適切です。",
							GetType().Name);
						return false;
					}
				}
			}

			// The chain context and the revocation policy come from settings. Any chain error,
			// including one from a revocation check, makes Build return false, and the certificate
			// then counts as invalid.
			X509Chain chain = new X509Chain(settings.UseMachinContextOnBuiltChain);
			chain.ChainPolicy.RevocationMode = settings.CertificateChainRevocationMode;
			chain.ChainPolicy.RevocationFlag = settings.CertificateChainRevokationFlag;
			bool r = chain.Build(cert);
			Trace.WriteLineIf(!r, "証明書(" + cert.Subject + ")は証明書チェインが不適切です。", GetType().Name);
			return r;
		}
		/// <summary>
		/// Adds a row of container name and provider name, tagged with the caller's object, using
		/// the key container icon.
		/// </summary>
		private static ListViewItem addKeyContWithProv(CspParameters param, ListView listView, object tag)
		{
			ListViewItem newItem = new ListViewItem(
								new String[] { param.KeyContainerName, param.ProviderName }
								, KeyContImageIndex);
			newItem.Tag = tag;
			listView.Items.Add(newItem);
			return newItem;
		}

		/// <summary>
		/// Opens the key container through RSACryptoServiceProvider only to read its key size. For
		/// example, a 2048-bit key puts "RSA 2048ビット" in the second column.
		/// </summary>
		private static ListViewItem addKeyContWithAlg(CspParameters param, ListView listView, object tag)
		{
			RSACryptoServiceProvider prov =
				 new RSACryptoServiceProvider(param);
			String alg = "RSA " + prov.KeySize + "ビット";
			ListViewItem newItem = new ListViewItem(
								new String[] { param.KeyContainerName, alg }
								, KeyContImageIndex);
			newItem.Tag = tag;
			listView.Items.Add(newItem);
			return newItem;
		}

		/// <summary>
		/// Routes to the add handler, which acts on the focused list rather than on the sender.
		/// </summary>
		private void listViewKeyCont_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				toolStripMenuItemAddItem_Click(sender, e);
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this,ex);
			}
		}

		/// <summary>
		/// Adding goes through the menu handler, so it works on the focused ListView, not
		/// necessarily on the sender.
		/// </summary>
		private void listViewCerts_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				toolStripMenuItemAddItem_Click(sender, e);
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this, ex);
			}
		}

		/// <summary>
		/// Double-clicking a chosen item shows its details instead of adding it.
		/// </summary>
		private void listViewWrapKeys_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				toolStripMenuItemOpen_Click(sender, e);
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this,ex);
			}
		}

		/// <summary>
		/// Keeps the delete button usable only while at least one chosen item is selected.
		/// </summary>
		private void listViewWrapKeys_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (listViewWrapKeys.SelectedItems.Count > 0)
				{
					//削除ボタン活性化
					btnDel.Enabled = true;
				}
				else
				{
					//削除ボタン不活性化
					btnDel.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this,ex);
			}
		}

		/// <summary>
		/// Keeps the add button usable only while at least one store certificate is selected.
		/// </summary>
		private void listViewCerts_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (listViewCerts.SelectedItems.Count > 0)
				{
					//追加ボタン活性化
					btnAddCert.Enabled = true;
				}
				else
				{
					//追加ボタン不活性化
					btnAddCert.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this, ex);
			}
		}
		
		private void toolStripMenuItemOpen_Click(object sender, EventArgs e)
		{
			try
			{
				ListView current = getCurrentListView(this);
				if (current == null) return;
				// Details can be shown only when exactly one item is selected; with none or
				// several, nothing happens.
				if (current.SelectedItems.Count != 1) return;
				ListViewItem item = current.SelectedItems[0];

				// In the certificate list the tag is the certificate itself; in the selected list
				// it is a WrapKeyListItem. CSP entries have nothing to display.
				if (item.Tag is X509Certificate2)
				{
					X509Certificate2 cert = (X509Certificate2)(item.Tag);
					// DisplayCertificate opens the standard certificate dialog for the item.
					X509Certificate2UI.DisplayCertificate(cert);
				}
				else if (item.Tag is WrapKeyListItem)
				{
					WrapKeyListItem itm = (WrapKeyListItem)item.Tag;
					switch (itm.type)
					{
						case WrapKeyListItem.Type.Cert:
							WrapKeyCertParam cp = itm.getWrapKeyCertParam();
							if (cp != null)
							{
								X509Certificate2UI.DisplayCertificate(cp.cert);
							}
							break;

						case WrapKeyListItem.Type.Csp:
						default:
							break;
					}
				}
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this,ex);
			}
		}

		//証明書ボタン
		private void btnAddCert_Click(object sender, EventArgs e)
		{
			try
			{
				ListView current = listViewCerts;
				addWrapKeyItem(current);
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this, ex);
			}
		}

		private void toolStripMenuItemAddItem_Click(object sender, EventArgs e)
		{
			try
			{
				ListView current = getCurrentListView(this);
				if (current == null) return;
				addWrapKeyItem(current);
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this,ex);
			}
		}

		/// <summary>
		/// Adds every selected row whose tag is a certificate or CspParameters, then rebuilds the
		/// chosen list. Rows tagged with a WrapKeyListItem add nothing, although the rebuild still
		/// runs.
		/// </summary>
		private void addWrapKeyItem(ListView current)
		{
			// Tags other than a certificate or CspParameters are skipped. Nothing here checks
			// whether an item is already in wrapKeyList.
			foreach (ListViewItem item in current.SelectedItems)
			{
				if (item.Tag is X509Certificate2)
				{
					X509Certificate2 c = (X509Certificate2)item.Tag;
					wrapKeyList.add(new WrapKeyListItem(c));
				}
				else if (item.Tag is CspParameters)
				{
					CspParameters csp = (CspParameters)item.Tag;
					wrapKeyList.add(new WrapKeyListItem(csp));
				}
			}
			syncWrapKeyConfig();
		}

		/// <summary>
		/// Also reached by the Delete shortcut key on the menu item and by btnDel_Click. It always
		/// works on listViewWrapKeys, whatever has focus.
		/// </summary>
		private void toolStripMenuItemDelItem_Click(object sender, EventArgs e)
		{
			try
			{
				// Items are removed from wrapKeyList, not from the list view, so the SelectedItems
				// collection does not change during the loop. The view is rebuilt afterwards.
				foreach (ListViewItem item in listViewWrapKeys.SelectedItems)
				{
					if (item.Tag is WrapKeyListItem)
					{
						WrapKeyListItem w = (WrapKeyListItem)item.Tag;
						wrapKeyList.remove(w);
					}
				}
				// The rebuild leaves nothing selected, so the delete button is turned off to
				// match.
				btnDel.Enabled = false;
				syncWrapKeyConfig();
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this,ex);
			}
		}

		/// <summary>
		/// The inner handler already reports its own exceptions, so this catch only sees what
		/// escapes that one.
		/// </summary>
		private void btnDel_Click(object sender, EventArgs e)
		{
			try
			{
				toolStripMenuItemDelItem_Click(sender,e);
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this, ex);
			}
		}

		/// <summary>
		/// This view handler and the three below change only the focused list; the result is stored
		/// only when OK is pressed.
		/// </summary>
		private void toolStripMenuItemLargeIcon_Click(object sender, EventArgs e)
		{
			try
			{
				ListView current = getCurrentListView(this);
				if (current == null) return;
				current.View = View.LargeIcon;
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this,ex);
			}
		}

		private void toolStripMenuItemSmallIcon_Click(object sender, EventArgs e)
		{
			try
			{
				ListView current = getCurrentListView(this);
				if (current == null) return;
				current.View = View.SmallIcon;
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this,ex);
			}
		}

		private void toolStripMenuItemList_Click(object sender, EventArgs e)
		{
			try
			{
				ListView current = getCurrentListView(this);
				if (current == null) return;
				current.View = View.List;
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this,ex);
			}
		}

		private void toolStripMenuItemDetail_Click(object sender, EventArgs e)
		{
			try
			{
				ListView current = getCurrentListView(this);
				if (current == null) return;
				current.View = View.Details;
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this,ex);
			}
		}

		/// <summary>
		/// Sets up the shared menu just before it opens, according to the focused list, its
		/// selection and its current view.
		/// </summary>
		private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				ListView current = getCurrentListView(this);
				// Returning without setting e.Cancel still opens the menu, with the item states
				// left from its previous opening.
				if (current == null) return;
				// One context menu is shared by both lists. Add is shown only for the certificate
				// list, and Delete only for the selected list.
				if (current.Equals(listViewCerts))
				{
					//証明書一覧
					// メニュー項目の追加、削除切り替え
					toolStripMenuItemDelItem.Visible = false;
					toolStripMenuItemAddItem.Visible = true;
				}
				else if (current.Equals(listViewWrapKeys))
				{
					//鍵保管用証明書一覧
					// メニュー項目の追加、削除切り替え
					toolStripMenuItemDelItem.Visible = true;
					toolStripMenuItemAddItem.Visible = false;
				}
				//アイテム未選択なら全部disable
				if (current.SelectedIndices.Count > 0)
				{
					toolStripMenuItemAddItem.Enabled = true;
					toolStripMenuItemDelItem.Enabled = true;
				}
				else
				{
					toolStripMenuItemAddItem.Enabled = false;
					toolStripMenuItemDelItem.Enabled = false;
				}
				// Show details applies to a single item, which matches the check in
				// toolStripMenuItemOpen_Click.
				if (current.SelectedItems.Count == 1)
				{
					toolStripMenuItemOpenItem.Enabled = true;
				}
				else
				{
					toolStripMenuItemOpenItem.Enabled = false;
				}

				// All view checks are cleared first so that exactly one ends up checked for the
				// current view.
				toolStripMenuItemLargeIcon.Checked = false;
				toolStripMenuItemSmallIcon.Checked = false;
				toolStripMenuItemList.Checked = false;
				toolStripMenuItemDetail.Checked = false;
				// 現在表示方式を反映
				switch (current.View)
				{
					case View.LargeIcon:
						toolStripMenuItemLargeIcon.Checked = true;
						break;
					case View.SmallIcon:
						toolStripMenuItemSmallIcon.Checked = true;
						break;
					case View.List:
						toolStripMenuItemList.Checked = true;
						break;
					case View.Details:
						toolStripMenuItemDetail.Checked = true;
						break;
				}
			}
			catch (Exception ex)
			{
				MsgBox.reportException(this,ex);
			}
		}
		/// <summary>
		/// フォーカスのあるListViewを取得します。
		/// </summary>
		/// <param name="parent">検索を開始するコントロール</param>
		private ListView getCurrentListView(Control parent)
		{
			// This is a depth-first search that returns the first focused ListView. It returns
			// null when focus is on some other control, and callers then do nothing.
			foreach (Control c in parent.Controls)
			{
				if (c is ListView)
				{
					if (c.Focused)
					{
						return (ListView)c;
					}
				}
				else
				{
					ListView r = getCurrentListView(c);
					if (r != null)
					{
						return r;
					}
				}
			}
			return null;
		}

		#region Dispose and InitializeComponent

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			// components holds the context menu and both image lists, since they were created with
			// it; the controls themselves are disposed by base.Dispose.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WrapKeyConfigForm));
            this.listViewWrapKeys = new System.Windows.Forms.ListView();
            this.columnHeaderItemName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderItemName2 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemAddItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemOpenItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDelItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemLargeIcon = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSmallIcon = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemList = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDetail = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListLarge = new System.Windows.Forms.ImageList(this.components);
            this.imageListSmall = new System.Windows.Forms.ImageList(this.components);
            this.btnDel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBoxShowOnlyValidCertificate = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.btnAddCert = new System.Windows.Forms.Button();
            this.labelLocation = new System.Windows.Forms.Label();
            this.listViewCerts = new System.Windows.Forms.ListView();
            this.columnHeaderSubject = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderIssuer = new System.Windows.Forms.ColumnHeader();
            this.comboBoxStoreName = new System.Windows.Forms.ComboBox();
            this.comboBoxStoreLocation = new System.Windows.Forms.ComboBox();
            this.contextMenuStrip.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewWrapKeys
            // 
            this.listViewWrapKeys.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewWrapKeys.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderItemName,
            this.columnHeaderItemName2});
            this.listViewWrapKeys.ContextMenuStrip = this.contextMenuStrip;
            this.listViewWrapKeys.FullRowSelect = true;
            this.listViewWrapKeys.HideSelection = false;
            this.listViewWrapKeys.LargeImageList = this.imageListLarge;
            this.listViewWrapKeys.Location = new System.Drawing.Point(6, 18);
            this.listViewWrapKeys.Name = "listViewWrapKeys";
            this.listViewWrapKeys.ShowItemToolTips = true;
            this.listViewWrapKeys.Size = new System.Drawing.Size(519, 91);
            this.listViewWrapKeys.SmallImageList = this.imageListSmall;
            this.listViewWrapKeys.TabIndex = 2;
            this.listViewWrapKeys.UseCompatibleStateImageBehavior = false;
            this.listViewWrapKeys.SelectedIndexChanged += new System.EventHandler(this.listViewWrapKeys_SelectedIndexChanged);
            // 
            // columnHeaderItemName
            // 
            this.columnHeaderItemName.Text = "名称1";
            this.columnHeaderItemName.Width = 263;
            // 
            // columnHeaderItemName2
            // 
            this.columnHeaderItemName2.Text = "名称2";
            this.columnHeaderItemName2.Width = 308;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAddItem,
            this.toolStripMenuItemOpenItem,
            this.toolStripMenuItemDelItem,
            this.toolStripSeparator1,
            this.toolStripMenuDisplay});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(135, 98);
            // 
            // toolStripMenuItemAddItem
            // 
            this.toolStripMenuItemAddItem.Name = "toolStripMenuItemAddItem";
            this.toolStripMenuItemAddItem.Size = new System.Drawing.Size(134, 22);
            this.toolStripMenuItemAddItem.Text = "追加(&A)";
            this.toolStripMenuItemAddItem.Click += new System.EventHandler(this.toolStripMenuItemAddItem_Click);
            // 
            // toolStripMenuItemOpenItem
            // 
            this.toolStripMenuItemOpenItem.Name = "toolStripMenuItemOpenItem";
            this.toolStripMenuItemOpenItem.Size = new System.Drawing.Size(134, 22);
            this.toolStripMenuItemOpenItem.Text = "詳細表示(&O)";
            this.toolStripMenuItemOpenItem.Click += new System.EventHandler(this.toolStripMenuItemOpen_Click);
            // 
            // toolStripMenuItemDelItem
            // 
            this.toolStripMenuItemDelItem.Name = "toolStripMenuItemDelItem";
            this.toolStripMenuItemDelItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.toolStripMenuItemDelItem.Size = new System.Drawing.Size(134, 22);
            this.toolStripMenuItemDelItem.Text = "削除";
            this.toolStripMenuItemDelItem.Click += new System.EventHandler(this.toolStripMenuItemDelItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(131, 6);
            // 
            // toolStripMenuDisplay
            // 
            this.toolStripMenuDisplay.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemLargeIcon,
            this.toolStripMenuItemSmallIcon,
            this.toolStripMenuItemList,
            this.toolStripMenuItemDetail});
            this.toolStripMenuDisplay.Name = "toolStripMenuDisplay";
            this.toolStripMenuDisplay.Size = new System.Drawing.Size(134, 22);
            this.toolStripMenuDisplay.Text = "表示(&V)";
            // 
            // toolStripMenuItemLargeIcon
            // 
            this.toolStripMenuItemLargeIcon.Name = "toolStripMenuItemLargeIcon";
            this.toolStripMenuItemLargeIcon.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemLargeIcon.Text = "大きいアイコン(&G)";
            this.toolStripMenuItemLargeIcon.Click += new System.EventHandler(this.toolStripMenuItemLargeIcon_Click);
            // 
            // toolStripMenuItemSmallIcon
            // 
            this.toolStripMenuItemSmallIcon.Name = "toolStripMenuItemSmallIcon";
            this.toolStripMenuItemSmallIcon.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemSmallIcon.Text = "小さいアイコン(&M)";
            this.toolStripMenuItemSmallIcon.Click += new System.EventHandler(this.toolStripMenuItemSmallIcon_Click);
            // 
            // toolStripMenuItemList
            // 
            this.toolStripMenuItemList.Name = "toolStripMenuItemList";
            this.toolStripMenuItemList.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemList.Text = "一覧(&L)";
            this.toolStripMenuItemList.Click += new System.EventHandler(this.toolStripMenuItemList_Click);
            // 
            // toolStripMenuItemDetail
            // 
            this.toolStripMenuItemDetail.Name = "toolStripMenuItemDetail";
            this.toolStripMenuItemDetail.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItemDetail.Text = "詳細(&D)";
            this.toolStripMenuItemDetail.Click += new System.EventHandler(this.toolStripMenuItemDetail_Click);
            // 
            // imageListLarge
            // 
            this.imageListLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLarge.ImageStream")));
            this.imageListLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLarge.Images.SetKeyName(0, "largecertkey.png");
            this.imageListLarge.Images.SetKeyName(1, "largecert.png");
            this.imageListLarge.Images.SetKeyName(2, "largekey.png");
            this.imageListLarge.Images.SetKeyName(3, "largegraycertkey.png");
            this.imageListLarge.Images.SetKeyName(4, "largegraycert.png");
            // 
            // imageListSmall
            // 
            this.imageListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSmall.ImageStream")));
            this.imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSmall.Images.SetKeyName(0, "smallcertkey.png");
            this.imageListSmall.Images.SetKeyName(1, "smallcert.png");
            this.imageListSmall.Images.SetKeyName(2, "smallkey.png");
            this.imageListSmall.Images.SetKeyName(3, "smallgraycertkey.png");
            this.imageListSmall.Images.SetKeyName(4, "smallgraycert.png");
            // 
            // btnDel
            // 
            this.btnDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDel.Enabled = false;
            this.btnDel.Location = new System.Drawing.Point(450, 115);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(75, 23);
            this.btnDel.TabIndex = 3;
            this.btnDel.Text = "削除(&D)";
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(365, 409);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "OK(&O)";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(446, 409);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(84, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "キャンセル(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer.Location = new System.Drawing.Point(3, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer.Panel1MinSize = 150;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer.Panel2MinSize = 100;
            this.splitContainer.Size = new System.Drawing.Size(539, 403);
            this.splitContainer.SplitterDistance = 150;
            this.splitContainer.TabIndex = 4;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.btnDel);
            this.groupBox1.Controls.Add(this.listViewWrapKeys);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(531, 144);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "選択済み証明書(&S)";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.checkBoxShowOnlyValidCertificate);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.labelName);
            this.groupBox2.Controls.Add(this.btnAddCert);
            this.groupBox2.Controls.Add(this.labelLocation);
            this.groupBox2.Controls.Add(this.listViewCerts);
            this.groupBox2.Controls.Add(this.comboBoxStoreName);
            this.groupBox2.Controls.Add(this.comboBoxStoreLocation);
            this.groupBox2.Location = new System.Drawing.Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(531, 240);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Windows証明書ストアにある証明書";
            // 
            // checkBoxShowOnlyValidCertificate
            // 
            this.checkBoxShowOnlyValidCertificate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxShowOnlyValidCertificate.AutoSize = true;
            this.checkBoxShowOnlyValidCertificate.Checked = global::Talterio.Properties.Settings.Default.ShowOnlyValidCertificate;
            this.checkBoxShowOnlyValidCertificate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowOnlyValidCertificate.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Talterio.Properties.Settings.Default, "ShowOnlyValidCertificate", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxShowOnlyValidCertificate.Location = new System.Drawing.Point(6, 218);
            this.checkBoxShowOnlyValidCertificate.Name = "checkBoxShowOnlyValidCertificate";
            this.checkBoxShowOnlyValidCertificate.Size = new System.Drawing.Size(174, 16);
            this.checkBoxShowOnlyValidCertificate.TabIndex = 15;
            this.checkBoxShowOnlyValidCertificate.Text = "有効な証明書のみ表示する(&V)";
            this.checkBoxShowOnlyValidCertificate.UseVisualStyleBackColor = true;
            this.checkBoxShowOnlyValidCertificate.CheckedChanged += new System.EventHandler(this.checkBoxShowOnlyValidCertificate_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 79);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 12);
            this.label1.TabIndex = 13;
            this.label1.Text = "証明書(&X)";
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(6, 55);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(95, 12);
            this.labelName.TabIndex = 11;
            this.labelName.Text = "証明書ストア名(&N)";
            // 
            // btnAddCert
            // 
            this.btnAddCert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddCert.Enabled = false;
            this.btnAddCert.Location = new System.Drawing.Point(450, 211);
            this.btnAddCert.Name = "btnAddCert";
            this.btnAddCert.Size = new System.Drawing.Size(75, 23);
            this.btnAddCert.TabIndex = 16;
            this.btnAddCert.Text = "追加(&A)";
            this.btnAddCert.UseVisualStyleBackColor = true;
            this.btnAddCert.Click += new System.EventHandler(this.btnAddCert_Click);
            // 
            // labelLocation
            // 
            this.labelLocation.AutoSize = true;
            this.labelLocation.Location = new System.Drawing.Point(6, 29);
            this.labelLocation.Name = "labelLocation";
            this.labelLocation.Size = new System.Drawing.Size(115, 12);
            this.labelLocation.TabIndex = 9;
            this.labelLocation.Text = "証明書ストアの場所(&L)";
            // 
            // listViewCerts
            // 
            this.listViewCerts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewCerts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderSubject,
            this.columnHeaderIssuer});
            this.listViewCerts.ContextMenuStrip = this.contextMenuStrip;
            this.listViewCerts.FullRowSelect = true;
            this.listViewCerts.HideSelection = false;
            this.listViewCerts.LargeImageList = this.imageListLarge;
            this.listViewCerts.Location = new System.Drawing.Point(6, 94);
            this.listViewCerts.Name = "listViewCerts";
            this.listViewCerts.ShowItemToolTips = true;
            this.listViewCerts.Size = new System.Drawing.Size(519, 111);
            this.listViewCerts.SmallImageList = this.imageListSmall;
            this.listViewCerts.TabIndex = 14;
            this.listViewCerts.UseCompatibleStateImageBehavior = false;
            this.listViewCerts.SelectedIndexChanged += new System.EventHandler(this.listViewCerts_SelectedIndexChanged);
            // 
            // columnHeaderSubject
            // 
            this.columnHeaderSubject.Text = "発行先";
            this.columnHeaderSubject.Width = 267;
            // 
            // columnHeaderIssuer
            // 
            this.columnHeaderIssuer.Text = "発行者";
            this.columnHeaderIssuer.Width = 275;
            // 
            // comboBoxStoreName
            // 
            this.comboBoxStoreName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxStoreName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStoreName.FormattingEnabled = true;
            this.comboBoxStoreName.Location = new System.Drawing.Point(124, 52);
            this.comboBoxStoreName.Name = "comboBoxStoreName";
            this.comboBoxStoreName.Size = new System.Drawing.Size(401, 20);
            this.comboBoxStoreName.TabIndex = 12;
            this.comboBoxStoreName.SelectedIndexChanged += new System.EventHandler(this.comboBoxStoreName_SelectedIndexChanged);
            // 
            // comboBoxStoreLocation
            // 
            this.comboBoxStoreLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxStoreLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStoreLocation.FormattingEnabled = true;
            this.comboBoxStoreLocation.Location = new System.Drawing.Point(124, 26);
            this.comboBoxStoreLocation.Name = "comboBoxStoreLocation";
            this.comboBoxStoreLocation.Size = new System.Drawing.Size(401, 20);
            this.comboBoxStoreLocation.TabIndex = 10;
            this.comboBoxStoreLocation.SelectedIndexChanged += new System.EventHandler(this.comboBoxStoreLocation_SelectedIndexChanged);
            // 
            // WrapKeyConfigForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(542, 437);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(550, 464);
            this.Name = "WrapKeyConfigForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "鍵保管用証明書の選択";
            this.Load += new System.EventHandler(this.WrapKeyConfigForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WrapKeyConfigForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WrapKeyConfigForm_FormClosing);
            this.contextMenuStrip.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the items of wrapKeyList, each tagged with its WrapKeyListItem.
		/// </summary>
		private ListView listViewWrapKeys;
		private Button btnDel;
		private Button btnOk;
		private Button btnCancel;
		/// <summary>
		/// Both image lists are shared by the two list views, so the index constants apply to
		/// either view mode.
		/// </summary>
		private ImageList imageListLarge;
		private ImageList imageListSmall;
		private SplitContainer splitContainer;
		/// <summary>
		/// Attached to both list views; contextMenuStrip_Opening decides which items it shows.
		/// </summary>
		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem toolStripMenuItemAddItem;
		private ToolStripMenuItem toolStripMenuItemDelItem;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem toolStripMenuDisplay;
		private ToolStripMenuItem toolStripMenuItemLargeIcon;
		private ToolStripMenuItem toolStripMenuItemSmallIcon;
		private ToolStripMenuItem toolStripMenuItemList;
		private ToolStripMenuItem toolStripMenuItemDetail;
		private ToolStripMenuItem toolStripMenuItemOpenItem;
		private ColumnHeader columnHeaderItemName;
		private ColumnHeader columnHeaderItemName2;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		/// <summary>
		/// Bound to Settings.Default.ShowOnlyValidCertificate with OnPropertyChanged, so each click
		/// writes the setting at once.
		/// </summary>
		private CheckBox checkBoxShowOnlyValidCertificate;
		private Label label1;
		private Label labelName;
		private Button btnAddCert;
		private Label labelLocation;
		/// <summary>
		/// Shows the certificates of the chosen store, each tagged with its X509Certificate2.
		/// </summary>
		private ListView listViewCerts;
		private ColumnHeader columnHeaderSubject;
		private ColumnHeader columnHeaderIssuer;
		private ComboBox comboBoxStoreName;
		private ComboBox comboBoxStoreLocation;
        /// <summary>
        /// Owns the components created with it in InitializeComponent, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
		#endregion
	}
}
