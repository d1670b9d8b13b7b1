/*
 * Broadcast receiver for the Google Play services SMS Retriever: on a successful retrieval it
 * extracts a short code from the message text and passes it to the static ReceivedSmsAction
 * callback.
 */
using Android.App;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.OS;
using Android.Telephony;
using System;
using System.Linq;

namespace Selnoren.Droid.Shared.Receivers
{
    [BroadcastReceiver(Exported = true, Permission = "com.google.android.gms.auth.api.phone.permission.SEND")]
    [IntentFilter(new[] { "com.google.android.gms.auth.api.phone.SMS_RETRIEVED" })]
    public class SmsReceiver : BroadcastReceiver
    {
        // One static slot shared by all receivers; when it is null the code is dropped.
        public static Action<string> ReceivedSmsAction;
        public override void OnReceive(Context context, Intent intent)
        {
            if (intent.Action != "com.google.android.gms.auth.api.phone.SMS_RETRIEVED")
                return;

            Bundle extras = intent.Extras;

            if (extras?.Get("com.google.android.gms.auth.api.phone.EXTRA_STATUS") is not Android.Gms.Common.Apis.Statuses status)
                return;
            try
            {
                if (status.StatusCode == CommonStatusCodes.Success)
                {
                    string message = extras.Get("com.google.android.gms.auth.api.phone.EXTRA_SMS_MESSAGE").ToString();
                    // Example: 'Code: 12345 ok' gives mArray[1] ' 12345 ok', which is trimmed and
                    // cut to '12345'. Text without a colon throws here, and the catch swallows it.
                    string[] mArray = message.Split(":");
                    ReceivedSmsAction?.Invoke(new string(mArray[1].Trim().Replace(":", "")
                        .Take(5).ToArray()));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
