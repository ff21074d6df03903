using System.Windows.Forms;
using Cyleno.Common.UI;

namespace Cyleno.Common
{
	/// <summary>
	/// What a QuestionForm shows, and whether it is still to be asked (after "do not ask again"
	/// the last answer is given instead).
	/// </summary>
	public class QuestionFormSettings
	{
		public struct DoNotAskOptionInfo
		{
			public bool AskNow;
			public Answer LastAnswer;
		}

		private readonly AnswerTypes m_answerTypes;
		private DoNotAskOptionInfo m_doNotAskOption;

		public QuestionFormSettings(AnswerTypes answerTypes)
		{
			m_answerTypes = answerTypes;
			m_doNotAskOption.AskNow = true;
			IconType = MessageBoxIcon.Question;
		}

		public AnswerTypes AnswerTypes
		{
			get { return m_answerTypes; }
		}

		public string Text { get; set; }

		public string Caption { get; set; }

		public MessageBoxIcon IconType { get; set; }

		public DoNotAskOptionInfo DoNotAskOption
		{
			get { return m_doNotAskOption; }
			set { m_doNotAskOption = value; }
		}
	}
}
