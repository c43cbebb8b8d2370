using System;
using System.Windows.Forms;


namespace Norrato.TOFDS.GlobalObject
{
	//the idea is that when we show dialogs to the user, we sometimes have extra buttons as well as Ok and Cancel

	public class ExtraDialogButton
	{
		private string m_ButtonCaption;
		private DialogResult m_DialogResult;

		public EventHandler Click;

		public string ButtonCaption
		{
			get { return m_ButtonCaption; }
			set { m_ButtonCaption = value; }
		}

		public DialogResult dialogResult
		{
			get { return m_DialogResult; }
			set { m_DialogResult = value; }
		}
		/// <summary>
		/// Throws NullReferenceException if every handler has been removed from Click, because the
		/// delegate is invoked without a null check.
		/// </summary>
		public void FireClickEvent()
		{
			Click(this, new EventArgs());
		}
		/// <summary>
		/// The result starts as None, so closing via this button returns no standard result unless
		/// dialogResult is set.
		/// </summary>
		public ExtraDialogButton(string _buttonCaption, EventHandler _clickEvent)
		{
			m_DialogResult = DialogResult.None;
			m_ButtonCaption = _buttonCaption;
			Click += _clickEvent;
			
		}
	}
}
