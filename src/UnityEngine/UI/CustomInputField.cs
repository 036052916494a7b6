/*
 * Extends InputField by reading queued IMGUI events itself while focused. Key-downs go to the base
 * key handling, and a SelectAll command selects all text. A key that returns Finish deactivates
 * the field and stops the reading. The label is redrawn only when an event was consumed.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CustomInputField : InputField
    {
        /// <summary>
        /// One Event instance is reused as the target of each PopEvent call.
        /// </summary>
        private Event m_ProcessingEvent = new Event();

        public override void OnUpdateSelected(BaseEventData eventData)
        {
            // When the field is unfocused, the event data is left unused for other handlers.
            if (!isFocused)
                return;

            bool consumedEvent = false;
            // Drains the event queue this frame, until a key finishes the edit; a KeyDown sets the
            // flag even if KeyPressed changes no text.
            while (Event.PopEvent(m_ProcessingEvent))
            {
                if (m_ProcessingEvent.rawType == EventType.KeyDown)
                {
                    consumedEvent = true;
                    if (KeyPressed(m_ProcessingEvent) == EditState.Finish)
                    {
                        DeactivateInputField();
                        break;
                    }
                }

                var eventType = m_ProcessingEvent.type;
                switch (eventType)
                {
                    case EventType.ValidateCommand:
                    case EventType.ExecuteCommand:
                        switch (m_ProcessingEvent.commandName)
                        {
                            case "SelectAll":
                                SelectAll();
                                consumedEvent = true;
                                break;
                        }
                        break;
                }
            }

            if (consumedEvent)
                UpdateLabel();

            // Marked used on every focused update, whether or not any event was consumed.
            eventData.Use();
        }
    }
}
