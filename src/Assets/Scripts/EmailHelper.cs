/*
 * Opens the device's mail client with a mailto link, and provides a preset subject and body for
 * beta feedback.
 */
using UnityEngine;

public class EmailHelper {

    public static string betaFeedBack = "hello@studio.example";
	
	public static void OpenEmail(string toAddress, string subject = "", string body = "") {
        // The subject and body go through EscapeURL before being joined into the query; the
        // address is inserted as given.
        Application.OpenURL("mailto:" + toAddress + "?subject=" + subject.EscapeURL() + "&body=" + body.EscapeURL());
	}

    public static void OpenBetaFeedback() {
        string subject = "Feedback";
        string body = "Help us improve the game by sharing bugs, what you like / dislike, and anything you found confusing. Screenshots welcome, and submit as often as you want! Please, we’re so lonely.";
        OpenEmail(betaFeedBack, subject, body);
    }
}
