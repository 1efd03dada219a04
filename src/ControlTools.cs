using System.Windows.Forms;


 namespace BaseLib
{
/// <summary>
/// Reads integers from text boxes, shows a message and focuses the box on bad input.
/// </summary>
public static class ControlTools
 {
     /// <param name="checkPositive">检查正数，如果小于0将弹出对话框</param>
     public static bool ToInt(this TextBox tbx, ref int v, bool checkPositive = false)
     {
         int value = 0;
         if (int.TryParse(tbx.Text, out value))
         {
             // v is written only after the sign check, so a rejected negative leaves the caller's
             // value as it was. Zero passes.
             if (checkPositive)
             {
                 if (value < 0)
                 {
                     MessageBox.Show("必须输入大于或等于0的整数，请重新输入");
                     tbx.Focus();
                     return false;
                 }
             }
             v = value;
             return true;
         }
         else
         {
             // Empty text also lands here.
             MessageBox.Show("输入了非整数，请重新输入");
             tbx.Focus();
             return false;

         }

     }
 }
}
