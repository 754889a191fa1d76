/*
 * Builds a tree of configuration entries on WinForms TreeNode: plain menu nodes, panel nodes, and
 * check nodes whose children are attached to the tree only while the node is checked. A check node
 * keeps every child it has had in Paineis. Checking re-adds those children, expands the node and
 * selects the first panel child. Unchecking removes them from Nodes but keeps them in Paineis, so
 * they return on the next check.
 */
namespace Garlavel {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	using Controle;

	public class ConfigNode : TreeNode {

		private ConfigNodeManager fManager = null;

		public ConfigNode(String text, int id)
			: base(text) {
			ID = id;
		}

		public int ID { get; set; }

		public ConfigNodeManager Manager {
			get { return fManager; }
			set { fManager = value; }
		}

		public virtual void AddNode(TreeNode node) {
			this.Nodes.Add(node);
		}
	}

	public class ConfigNodeMenu : ConfigNode {

		public ConfigNodeMenu(String text)
			: base(text, 0) {

			this.ImageIndex = 2;
			this.SelectedImageIndex = 2;
		}
	}

	public class ConfigNodeCheck : ConfigNode {

		List<TreeNode> fPaineis;

		public ConfigNodeCheck(String text, int id)
			: base(text, id) {

			// A new TreeNode is unchecked, so the node starts collapsed with image 0.
			this.SetChecked();
		}

		/// <summary>
		/// Children go only into Paineis, so a node added here stays hidden until SetChecked(true)
		/// moves it into Nodes.
		/// </summary>
		public override void AddNode(TreeNode node) {
			this.Paineis.Add(node);
		}

		public List<TreeNode> Paineis {
			get {
				if (fPaineis == null)
					fPaineis = new List<TreeNode>();

				return fPaineis;
			}
		}

		private void Recolher() {
			foreach (TreeNode child in this.Paineis) {
				if (this.Nodes.Contains(child))
					this.Nodes.Remove(child);
			}
		}

		private void Mostrar() {
			foreach (TreeNode child in this.Paineis) {
				if (this.Nodes.Contains(child) == false)
					this.Nodes.Add(child);
			}

			this.Expand();
		}

		private void guardaPaineis() {
			foreach (TreeNode child in this.Nodes)
				if (!this.Paineis.Contains(child))
					this.Paineis.Add(child);

		}

		public void SetChecked() {
			this.SetChecked(this.Checked);

			foreach (TreeNode child in this.Nodes) {
				if (child is ConfigNodeCheck)
					((ConfigNodeCheck)child).SetChecked(child.Checked);
			}

			foreach (TreeNode child in this.Paineis) {
				if (child is ConfigNodeCheck)
					((ConfigNodeCheck)child).SetChecked(child.Checked);
			}
		}

		public void SetChecked(bool value) {

			// Copies the current Nodes into Paineis first, so children added straight to Nodes are
			// kept when Recolher removes them.
			guardaPaineis();

			this.Checked = value;

			if (value) {
				this.ImageIndex = this.SelectedImageIndex = 1;
			} else {
				this.ImageIndex = this.SelectedImageIndex = 0;
			}

			if (value) {
				Mostrar();

				if (this.TreeView != null) {
					foreach (TreeNode node in this.Nodes) {
						if (node is ConfigNodePainel) {
							this.TreeView.SelectedNode = node;
							break;
						}
					}
				}

			} else {
				Recolher();
			}
		}
	}

	public class ConfigNodePainel : ConfigNode {

		public ConfigNodePainel(String text, int id)
			: base(text, id) {

			this.ImageIndex = 4;
			this.SelectedImageIndex = 4;
		}

	}
}
