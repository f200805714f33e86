/*
 * Pairs a display string with an arbitrary value for a list control, which shows Text because
 * ToString returns it.
 */
using System.Windows.Forms;

public class ComboboxItem
{
  private string m_text;
  private object m_value;

  public string Text
  {
    get
    {
      return this.m_text;
    }
    set
    {
      this.m_text = value;
    }
  }

  public object Value
  {
    get
    {
      return this.m_value;
    }
    set
    {
      this.m_value = value;
    }
  }

  public override string ToString()
  {
    return this.Text;
  }
}
