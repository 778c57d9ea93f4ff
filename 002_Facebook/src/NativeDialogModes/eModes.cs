using UnityEngine;

namespace NativeDialogModes
{
    public enum eModes
    {
        /**
         * Show the Normal Web-view based dialog
         */
        WEBVIEW_DIALOG_MODE,
        /**
         * Show a Fast App Switch dialog , which allows the user to seamlessly switch
         * back and forth between FB and your app.
         * 
         * Appswitch cannot be used with messenger and sendagain modes as it is solely
         * designed for sharing modes and for feeddialog only.
         */
        FAST_APP_SWITCH_SHARE_DIALOG,
    }

}
