/*
 * Advances whichever dialogue is engaged, 0.25 seconds after a press. Every engaged Conversation
 * in the scene shows its next line. NPCDialogue objects are searched only when no Conversation was
 * engaged, so a Conversation takes precedence.
 */
using UnityEngine;

public class GUI_Dialog_AdvanceConversation : MonoBehaviour
{
    private bool buttonEngaged;

    private void OnPress(bool isDown)
    {
        if ((isDown && !buttonEngaged))
        {
            buttonEngaged = true;
            this.Invoke("PerformButtonAction", 0.25f);
        }
    }

    private void PerformButtonAction()
    {
        buttonEngaged = false;
        var ConversationFound = false;
        Conversation[] allConversationsInScene = FindObjectsOfType(typeof(Conversation)) as Conversation[];

        foreach (Conversation conversation in allConversationsInScene)
        {
            if (conversation.isEngaged)
            {
                ConversationFound = true;
                conversation.ShowNextDialog();
            }
        }

        // If neither kind is engaged, the press has no effect.
        if (!ConversationFound)
        {
            NPCDialogue[] allNpcDialogueInScene = FindObjectsOfType(typeof(NPCDialogue)) as NPCDialogue[];

            foreach (NPCDialogue npcDialogue in allNpcDialogueInScene)
            {
                if (npcDialogue.isEngaged)
                {
                    npcDialogue.ShowNextDialog();
                }
            }
        }
    }
}
