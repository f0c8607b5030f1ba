using UnityEngine;

//the hub's unread-mail badge: DebugLeague only holds a link to it
public class MailHint : MonoBehaviour
{
}
