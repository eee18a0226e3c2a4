/*
 * Edits an SMP project's name, its recording settings and its four triggers, and writes them back
 * after checking the duration and pre-trigger. Times are stored in milliseconds and shown in
 * seconds: dataToView divides by 1000, and viewToData multiplies back only for boxes the user
 * changed. Triggers A and B take start-trigger types, and C and D take stop-trigger types. The
 * combo and condition arrays must therefore stay in A to D order, which dataToView, viewToData and
 * FillProjectView all index from 0 to 3.
 */
using System;
using System.Windows.Forms;
using Khendys.Controls;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Page of the SMP device properties: name, recording project (kind, duration, pre-trigger,
    /// auto repeat, comment) and the start/stop triggers A to D with their conditions.
    /// </summary>
    public class CtrlDevicePropSMPProject : CtrlDevicePropPage
    {
        private TextBox m_name, m_projectName, m_comment, m_duration, m_preTrigger;
        private ComboBox m_recProject, m_startOperation, m_stopOperation;
        private CheckBox m_autoRepeat;
        /// <summary>
        /// Four entries each, made by dataToView; indexes 0 to 3 stand for triggers A to D.
        /// </summary>
        private ComboBox[] m_triggerTypes;
        private TextBox[] m_conditions;

        public CtrlDevicePropSMPProject()
        {
            Name = "CtrlDevicePropSMPProject";
        }

        // data -> view
        public void dataToView(SMPProjectProperties projectProperties)
        {
            ClearRows("KEY_DLG_DEVICE_PROP_PROJECT", 3);
            AddRow("KEY_DLG_DEVICE_PROP_NAME", m_name = NewText(projectProperties.Name));
            // This limits typing to 16 characters; a longer stored name is still shown in full.
            m_name.MaxLength = 16;
            AddRow("KEY_REC_PROP_TRIGGER_NAME", m_projectName = NewText(projectProperties.ProjectName));
            AddRow("KEY_DLG_DEVICE_PROP_REC_PROJECT", m_recProject = NewEnumCombo(projectProperties.RecProject));
            // A stored duration of 1500 ms appears as 1.5 s.
            AddRow("KEY_DLG_DEVICE_PROP_DURATION_S", m_duration = NewNumber(projectProperties.Duration / 1000));
            AddRow("KEY_DLG_DEVICE_PROP_PRETRIGGER_S", m_preTrigger = NewNumber(projectProperties.PreTrigger / 1000));
            AddRow("KEY_REC_PROP_TRIGGER_AUTOSTART", m_autoRepeat = NewCheck(projectProperties.AutoRepeat));
            AddRow("KEY_REC_PROP_TRIGGER_LOGIC_START_COND", m_startOperation = NewEnumCombo(projectProperties.LogicalStartOperation));
            AddRow("KEY_REC_PROP_TRIGGER_LOGIC_STOP_COND", m_stopOperation = NewEnumCombo(projectProperties.LogicalStopOperation));
            m_triggerTypes = new ComboBox[4];
            m_conditions = new TextBox[4];
            // Enum[] lets the start- and stop-trigger enums share one loop.
            Enum[] types = { projectProperties.TriggerTypeA, projectProperties.TriggerTypeB, projectProperties.TriggerTypeC, projectProperties.TriggerTypeD };
            string[] conditions = { projectProperties.ConditionA, projectProperties.ConditionB, projectProperties.ConditionC, projectProperties.ConditionD };
            // 'A' + i names the rows A to D; for example, i = 2 gives the key ending in "_C".
            for (int i = 0; i < 4; i++)
            {
                // A trigger row holds its type and its condition ("channel,?,level,eRising").
                AddRow("KEY_REC_PROP_TRIGGER_LOGIC_TRIGGERTYP_" + (char)('A' + i),
                    m_triggerTypes[i] = NewEnumCombo(types[i]), m_conditions[i] = NewText(conditions[i]));
            }
            // Each stored "\n" is replaced by CRLF for the multiline box, and the text is written
            // back as the box holds it.
            m_comment = NewText(projectProperties.Comment.Replace("\n", CRLF));
            m_comment.Multiline = true;
            m_comment.Height = 60;
            AddRow("KEY_REC_PROP_TRIGGER_COMMENT", m_comment);
            table.SetColumnSpan(m_comment, 2);
        }

        // view -> data
        public bool viewToData(SMPProjectProperties projectProperties)
        {
            // A page that was never shown has nothing to write back.
            if (m_name == null)
                return true;
            double duration, preTrigger;
            // The duration must lie between 0.001 and 1e9 s, and the pre-trigger between 0 and
            // that duration. A 10 s duration with a 12 s pre-trigger is refused. Both are checked
            // before any write.
            if (!ReadNumber(m_duration, 0.001, 1e9, out duration) || !ReadNumber(m_preTrigger, 0, duration, out preTrigger))
                return false;
            // Texts and numbers left as shown keep their stored value (an unset name stays unset,
            // a duration is not rounded through its text).
            if (m_name.Text != (projectProperties.Name ?? ""))
                projectProperties.Name = m_name.Text;
            if (m_projectName.Text != (projectProperties.ProjectName ?? ""))
                projectProperties.ProjectName = m_projectName.Text;
            // Combos and the check box are always written, whether changed or not.
            projectProperties.RecProject = EnumValue<SMPProjectProperties.RecProjectType>(m_recProject);
            // A duration typed as 90 is stored as 90000.
            if (Edited(m_duration))
                projectProperties.Duration = duration * 1000;
            // The pre-trigger's upper limit is the duration read from its box, whether or not that
            // box was edited.
            if (Edited(m_preTrigger))
                projectProperties.PreTrigger = preTrigger * 1000;
            projectProperties.AutoRepeat = m_autoRepeat.Checked;
            projectProperties.LogicalStartOperation = EnumValue<SMPProjectProperties.LogicalStartOperationType>(m_startOperation);
            projectProperties.LogicalStopOperation = EnumValue<SMPProjectProperties.LogicalStopOperationType>(m_stopOperation);
            projectProperties.TriggerTypeA = EnumValue<SMPProjectProperties.StartTriggerType>(m_triggerTypes[0]);
            projectProperties.TriggerTypeB = EnumValue<SMPProjectProperties.StartTriggerType>(m_triggerTypes[1]);
            projectProperties.TriggerTypeC = EnumValue<SMPProjectProperties.StopTriggerType>(m_triggerTypes[2]);
            projectProperties.TriggerTypeD = EnumValue<SMPProjectProperties.StopTriggerType>(m_triggerTypes[3]);
            // Trigger conditions and the comment are stored exactly as typed, without checks.
            projectProperties.ConditionA = m_conditions[0].Text;
            projectProperties.ConditionB = m_conditions[1].Text;
            projectProperties.ConditionC = m_conditions[2].Text;
            projectProperties.ConditionD = m_conditions[3].Text;
            projectProperties.Comment = m_comment.Text;
            return true;
        }

        public void FillProjectView(ExRichTextBox exRichTextBox)
        {
            // A page that was never filled prints nothing.
            if (m_name == null)
                return;
            AppendHead(exRichTextBox, "KEY_DLG_DEVICE_PROP_PROJECT");
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_NAME", m_name.Text);
            AppendLine(exRichTextBox, "KEY_REC_PROP_TRIGGER_NAME", m_projectName.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_REC_PROJECT", m_recProject.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_DURATION_S", m_duration.Text);
            AppendLine(exRichTextBox, "KEY_DLG_DEVICE_PROP_PRETRIGGER_S", m_preTrigger.Text);
            AppendLine(exRichTextBox, "KEY_REC_PROP_TRIGGER_AUTOSTART", YesNo(m_autoRepeat.Checked));
            AppendLine(exRichTextBox, "KEY_REC_PROP_TRIGGER_LOGIC_START_COND", m_startOperation.Text);
            AppendLine(exRichTextBox, "KEY_REC_PROP_TRIGGER_LOGIC_STOP_COND", m_stopOperation.Text);
            // Each trigger line joins the type's shown text and the condition with a space.
            for (int i = 0; i < 4; i++)
                AppendLine(exRichTextBox, "KEY_REC_PROP_TRIGGER_LOGIC_TRIGGERTYP_" + (char)('A' + i), m_triggerTypes[i].Text + " " + m_conditions[i].Text);
            AppendLine(exRichTextBox, "KEY_REC_PROP_TRIGGER_COMMENT", m_comment.Text);
        }
    }
}
