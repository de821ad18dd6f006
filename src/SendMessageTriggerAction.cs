/*
 * Trigger action that calls the method named by Message on a target object when run. SendMessage
 * mode reaches only that object's components; BroadcastMessage mode also reaches its children.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Physics Tool Bag/Force Trigger Actions/Send Message Trigger Action")]
public class SendMessageTriggerAction : TriggerAction {    

    [System.Serializable]
    public enum MessageModes { SendMessage, BroadcastMessage }
    public GameObject MessageTarget;
    public MessageModes MessageMode;
    public string Message = "OnForceTrigger";

    public override void ExecuteAction(float amount = 0) {
        if (MessageMode == MessageModes.SendMessage) {
            MessageTarget.SendMessage(Message);
        } else if (MessageMode == MessageModes.BroadcastMessage) {
            MessageTarget.BroadcastMessage(Message);
        }
    }
}
