using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Midebex.Enterprise.PortalFramework;

namespace Midebex.Tests.PortalDefinitionBuilder
{
    /// <summary>
    /// Drives the portal definition builder the way its user does: Form1 shown, its menus, toolbar
    /// buttons and tree nodes clicked, and each modal window the tool opens (its dialogs, message
    /// boxes and file dialogs) answered in turn by the next queued answer from a timer. Runs in an
    /// AppDomain configured with the program's own app.config.
    /// </summary>
    public static class Builder
    {
        static readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
        static readonly HashSet<Form> answered = new HashSet<Form>();

        public static void Run(CrossAppDomainDelegate scenario)
        {
            ConfiguredDomain.Run(System.IO.File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PortalDefinitionFacility.config")), scenario);
        }

        public static Form1 Open()
        {
            Form1 form = new Form1();
            form.Show();
            Timer timer = new Timer { Interval = 20 };
            timer.Tick += delegate { AnswerModal(); };
            timer.Start();
            form.FormClosed += delegate { timer.Dispose(); };
            Application.DoEvents();
            return form;
        }

        static void AnswerModal()
        {
            Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !answered.Contains(f));
            if (modal == null || answers.Count == 0)
            {
                return;
            }
            answered.Add(modal);
            // A file dialog's window is shown again for the next file, so once hidden it is new again.
            modal.VisibleChanged += delegate { if (!modal.Visible) answered.Remove(modal); };
            // Answered from the window's own queue, so the timer can answer a window the answer opens.
            modal.BeginInvoke(answers.Dequeue(), modal);
        }

        /// <summary>Queues answers for the modal windows the next action opens, in order.</summary>
        public static void Answer(params Action<Form>[] next)
        {
            foreach (Action<Form> a in next)
            {
                answers.Enqueue(a);
            }
        }

        /// <summary>Every queued answer was used.</summary>
        public static bool AllAnswered { get { return answers.Count == 0; } }

        /// <summary>A menu item (by its text) or a toolbar button (by its tool tip), clicked.</summary>
        public static void Click(Form1 form, string item)
        {
            ToolStripItem found = Item(form, item);
            Assert(found.Enabled, item + " is disabled");
            found.PerformClick();
            Application.DoEvents();
        }

        public static ToolStripItem Item(Form1 form, string item)
        {
            return Items(form.Controls.OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()))
                .First(i => i.Text.Replace("&", "").TrimEnd('.') == item || i.ToolTipText == item);
        }

        static IEnumerable<ToolStripItem> Items(IEnumerable<ToolStripItem> items)
        {
            foreach (ToolStripItem i in items)
            {
                yield return i;
                ToolStripMenuItem menu = i as ToolStripMenuItem;
                if (menu != null)
                {
                    foreach (ToolStripItem sub in Items(menu.DropDownItems.Cast<ToolStripItem>()))
                    {
                        yield return sub;
                    }
                }
            }
        }

        public static T Control<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static TreeView Tree(Form1 form)
        {
            return Control<TreeView>(form, "tvPortalDefinition");
        }

        /// <summary>The definition tree's node with the given text, clicked.</summary>
        public static TreeNode Select(Form1 form, string text)
        {
            TreeNode node = Nodes(Tree(form).Nodes).First(n => n.Text == text);
            Tree(form).SelectedNode = node;
            form.tvPortalDefinition_NodeClick(node);
            return node;
        }

        public static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode c in Nodes(n.Nodes))
                {
                    yield return c;
                }
            }
        }

        /// <summary>Fills a dialog's text boxes and check boxes by name ("chk" = "true"), then presses a button.</summary>
        public static Action<Form> Fill(string button, params string[] nameValues)
        {
            return f =>
            {
                for (int i = 0; i < nameValues.Length; i += 2)
                {
                    Control c = Control<Control>(f, nameValues[i]);
                    if (c is CheckBox)
                    {
                        ((CheckBox)c).Checked = nameValues[i + 1] == "true";
                    }
                    else
                    {
                        c.Text = nameValues[i + 1];
                    }
                }
                Press(button)(f);
            };
        }

        /// <summary>Presses a dialog's button, found by name or, in a message box, by its text.</summary>
        public static Action<Form> Press(string button)
        {
            return f =>
            {
                Control found = f.Controls.Find(button, true).FirstOrDefault()
                    ?? f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button);
                if (found is Button)
                {
                    ((Button)found).PerformClick();
                }
                else
                {
                    ((RadioButton)found).PerformClick();
                }
            };
        }

        /// <summary>Answers a file dialog with the given file, or with its suggested name in the given folder.</summary>
        public static Action<Form> Choose(string path)
        {
            return f =>
            {
                ComboBox name = f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Text = Directory.Exists(path) ? Path.Combine(path, name.Text) : path;
                ((Button)f.AcceptButton).PerformClick();
            };
        }

        public static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }
    }
}
