/*
 * Text field that gives up focus when the keyboard is dismissed with Back, or closed by any editor
 * action other than Next.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace Selnoren.Droid.Shared.Views.Components
{
    [Register("selnoren.EditTextBackButton")]
    public class EditTextBackButton : EditText
    {
        public EditTextBackButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public EditTextBackButton(Context context) : base(context)
        {
        }

        public EditTextBackButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public EditTextBackButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public override bool OnKeyPreIme(Keycode keyCode, KeyEvent e)
        {
            // OnKeyPreIme sees Back before the input method handles it. Only the key-up event
            // clears focus, and the base call still lets the keyboard close.
            if (e.KeyCode == Keycode.Back && e.Action == KeyEventActions.Up)
            {
                ClearFocus();
            }
            
            return base.OnKeyPreIme(keyCode, e);
        }

        public override void OnEditorAction(ImeAction actionCode)
        {
            // Next keeps focus so the framework can move it to the following field; Done, Go,
            // Search and the rest drop it.
            if (actionCode != ImeAction.Next)
            {
                ClearFocus();
            }
            
            base.OnEditorAction(actionCode);
        }
    }
}
