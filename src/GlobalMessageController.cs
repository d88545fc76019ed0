/*
 * Shows an animated "Saving" message while ManagerStore is saving and removes it once the save
 * finishes. The controller keeps at most one message, held in globalMessage, which both handlers
 * share.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalMessageController {

    private GlobalMessage globalMessage;

    public GlobalMessageController() {

        ManagerStore.SavingStore += delegate (object o, System.EventArgs e) {

            // A new saving event destroys any message still on screen, so repeated saves never
            // stack messages.
            if (globalMessage != null) { globalMessage.Destroy(); }
            globalMessage = ViewController.GenerateGlobalMessage();
            // Four frames, each shown for 0.2 seconds, add one more dot each time.
            globalMessage.Message(new List<Message> {
			new Message{ text=  "Saving\t\t", duration=0.2f },
			new Message{ text=  "Saving.\t",duration=0.2f },
			new Message{ text=  "Saving..\t", duration=0.2f},
			new Message{ text=  "Saving...\t", duration=0.2f}

		}
                , true, 65);

            globalMessage.Show(true, 3, true);

        };


        ManagerStore.SavedStore += delegate (object o, System.EventArgs e) {

            if (globalMessage != null) {
                globalMessage.Destroy();
                globalMessage = null;
            }

        };

    }

}
