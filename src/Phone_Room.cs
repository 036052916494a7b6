/*
 * Phone room where the player dials on twelve keypad colliders, each key appending one character.
 * The CRC-32 of the dialed string is compared against two stored checksums to choose a state. Both
 * outcome states run frame by frame through SubState: a short delay, then a sound with music
 * lowered and pausing blocked, then a text the player dismisses. After that the number is cleared
 * and the keypad returns. The MasterKey counter in the game state decides the darker art, the
 * living room variant and whether the music is lowered.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Phone_Room : Room
{
    private enum RoomStates
    {
        None = 0,
        NotValidNumber = 1,
        Salvation = 2,
    }

    [Header("Backgrounds")]
    [SerializeField] private Image PhoneDImage = null;
    [Header("Colliders")]
    [SerializeField] private InteractableObject LivingRoomIO = null;
    [SerializeField] private InteractableObject[] ButtonsIO = null;
    [Header("Audio Clips")]
    [SerializeField] private AudioClip SalvationAudioClip = null;
    [SerializeField] private AudioClip ButtonAudioClip = null;
    [SerializeField] private AudioClip BusySignalAudioClip = null;

    private RoomStates RoomState;
    private Crc32 crc;
    private string _CurrentNumber;
    private uint CurrentChecksum;
    
    /// <summary>
    /// Every set recomputes the checksum, so the checksum always matches the dialed text; crc must
    /// already exist before the first set.
    /// </summary>
    private string CurrentNumber
    {
        get { return this._CurrentNumber; }
        set
        {
            this._CurrentNumber = value;
            // Only the checksum of the text's bytes is compared, so the valid numbers appear in
            // the code only as hashes.
            this.CurrentChecksum = this.crc.ComputeChecksum(Encoding.Default.GetBytes(this._CurrentNumber));
        }
    }

    protected override void EnterRoom()
    {
        // After the base entry, crc has to be built before CurrentNumber is cleared, because the
        // setter hashes through it.
        base.EnterRoom();

        // Instanciamos el Crc32 usado para las comprobaciones de número.
        this.crc = new Crc32();
        // Vaciamos el numero.
        this.CurrentNumber = string.Empty;

        // Oscurecemos la imagen si es D.
        this.ShowImage(this.PhoneDImage, GameManager.Instance.GameState.MasterKey >= 1);

        // Actualizamos el texto de "número" al que se puede llamar.
        this.SetNumberText();
    }

    protected override void ProcessRoomStates()
    {
        base.ProcessRoomStates();

        // RoomState picks the mode and SubState orders the steps inside it. A SubState outside the
        // listed cases falls to the default branch, which starts the sequence.
        switch (this.RoomState)
        {
            default:
            // Idle keypad. Every key is tested in the same frame, so several presses in one frame
            // are appended in the order listed here.
            case Phone_Room.RoomStates.None:
                // Comprueba si el jugador quiere irse al living.
                if (this.CheckInteraction(this.LivingRoomIO))
                {
                    this.CurrentNumber = string.Empty;
                    // Leaving clears the number; a MasterKey of 1 or more sends the player to the
                    // D variant of the living room.
                    this.LoadScene(GameManager.Instance.GameState.MasterKey >= 1 ? Globals.Scenes.LivingRoom_D : Globals.Scenes.LivingRoom, TransitionType.None);
                }

                // Comprueba si el jugador ha pulsado algún boton.
                if (this.CheckInteraction(this.ButtonsIO[1]))
                    this.PressDigit("1", 0.7f);

                if (this.CheckInteraction(this.ButtonsIO[2]))
                    this.PressDigit("2", 0.75f);

                if (this.CheckInteraction(this.ButtonsIO[3]))
                    this.PressDigit("3", 0.8f);

                if (this.CheckInteraction(this.ButtonsIO[4]))
                    this.PressDigit("4", 0.7f);

                if (this.CheckInteraction(this.ButtonsIO[5]))
                    this.PressDigit("5", 0.75f);

                if (this.CheckInteraction(this.ButtonsIO[6]))
                    this.PressDigit("6", 0.8f);

                if (this.CheckInteraction(this.ButtonsIO[7]))
                    this.PressDigit("7", 0.7f);

                if (this.CheckInteraction(this.ButtonsIO[8]))
                    this.PressDigit("8", 0.75f);

                if (this.CheckInteraction(this.ButtonsIO[9]))
                    this.PressDigit("9", 0.8f);

                if (this.CheckInteraction(this.ButtonsIO[10]))
                    this.PressDigit("*", 0.7f);

                if (this.CheckInteraction(this.ButtonsIO[0]))
                    this.PressDigit("0", 0.75f);

                if (this.CheckInteraction(this.ButtonsIO[11]))
                    this.PressDigit("#", 0.8f);
                break;

            // Rejected number: wait 0.5 s, play the busy signal with music lowered and pausing
            // blocked, then show a result text until the player interacts.
            case RoomStates.NotValidNumber:
                switch (this.SubState)
                {
                    default:
                        this.SubState = 1;
                        // Timer callbacks advance SubState, and cases 1 and 3 only wait for them.
                        GameManager.Instance.TimingManager.NewTimer(0.5f, () => { this.SubState = 2; });
                        break;

                    case 1:
                        break;

                    case 2:
                        this.SetInteractionText("...", CursorBehaviour.CursorModes.Disabled, false);
                        this.SetMusicAttenuation(0.5f);
                        this.CanPause = false;

                        SoundManager.Instance.PlaySound(this.BusySignalAudioClip);
                        this.SubState = 3;
                        // Waits the clip's full length before showing the result text.
                        GameManager.Instance.TimingManager.NewTimer(this.BusySignalAudioClip.length, () => { this.SubState = 4; });
                        break;
                    
                    case 3:
                        break;

                    case 4:
                        this.SetMusicAttenuation(1.0f);
                        this.CanPause = true;

                        // En el caso de haber llamado la policía, ponemos un texto diferente.
                        switch (this.CurrentChecksum)
                        {
                            default:
                                this.SetLocalizedInteractionText("phone_4");
                                break;

                            case 0x43780085:
                                this.SetLocalizedInteractionText("phone_5");
                                Achievements.CalledThePolice();
                                break;
                        }

                        this.SubState = 5;
                        // Falls straight into the dismiss step in the same frame the text is set.
                        goto case 5;

                    case 5:
                        if (this.Interact())
                        {
                            // Clearing resets both the displayed number and the checksum before
                            // the keypad takes input again.
                            this.CurrentNumber = string.Empty;
                            this.SetNumberText();
                            this.RoomState = RoomStates.None;
                            this.SubState = 0;
                        }
                        break;
                }
                break;

            // Same delay and sound sequence as a rejected number, using SubState values 6 to 9 and
            // the salvation clip.
            case RoomStates.Salvation:
                switch (this.SubState)
                {
                    default:
                        this.SubState = 6;
                        GameManager.Instance.TimingManager.NewTimer(0.5f, () => { this.SubState = 7; });
                        break;

                    case 6:
                        break;

                    case 7:
                        this.SetInteractionText("...", CursorBehaviour.CursorModes.Disabled, false);
                        this.SetMusicAttenuation(0.5f);
                        this.CanPause = false;

                        SoundManager.Instance.PlaySound(this.SalvationAudioClip);
                        this.SubState = 8;
                        GameManager.Instance.TimingManager.NewTimer(this.SalvationAudioClip.length, () => { this.SubState = 9; });
                        break;

                    case 8:
                        break;

                    case 9:
                        this.SetMusicAttenuation(1.0f);
                        this.CanPause = true;

                        this.SetLocalizedInteractionText("phone_3");
                        // The text is set again every frame until the player interacts.
                        if (this.Interact())
                        {
                            this.CurrentNumber = string.Empty;
                            this.SetNumberText();
                            // Moving Note to 2 makes CheckNumber treat the salvation number as
                            // rejected from now on.
                            GameManager.Instance.GameState.Note = 2;
                            this.RoomState = RoomStates.None;
                            this.SubState = 0;
                        }
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Plays the click, appends the character, refreshes the text and then checks, so a match takes
    /// effect on the very key that completes it.
    /// </summary>
    private void PressDigit(string Digit, float SoundPitch)
    {
        SoundManager.Instance.PlaySound(this.ButtonAudioClip, SoundPitch);

        this.CurrentNumber += Digit;
        this.SetNumberText();
        this.CheckNumber();
    }

    /// <summary>
    /// A match acts as soon as the dialed prefix hashes to a stored value, at any length. Any other
    /// string is rejected only at exactly 7 characters. Since either outcome leaves the idle state
    /// and the number is cleared before returning, the dialed text never exceeds 7 characters.
    /// </summary>
    private void CheckNumber()
    {
        switch (this.CurrentChecksum)
        {
            // El número es el de salvación, comprobar si el jugador ha visto ya el "modelo a escala"
            case 0x4DE7C9A7:
                // The salvation number works only while Note is 1; with any other value it is
                // rejected like an unknown number.
                if (GameManager.Instance.GameState.Note == 1)
                    this.RoomState = RoomStates.Salvation;
                else
                    this.RoomState = RoomStates.NotValidNumber;
                break;

            // El número es el de la policia.
            case 0x43780085:
                this.RoomState = RoomStates.NotValidNumber;
                break;

            // Número desconocido.
            default:
                // Si tenemos ya 7 digitos, el número no concuerda con ninguno de los válidos.
                if (this.CurrentNumber.Length == 7)
                    this.RoomState = RoomStates.NotValidNumber;
                break;
        }
    }

    /// <summary>
    /// Called in pairs by the result sequences: 0.5 while a clip plays, then 1.0 afterwards.
    /// </summary>
    private void SetMusicAttenuation(float Value)
    {
        // En el caso de que el jugador ya tenga la llave maestra, no atenuamos nada.
        if (GameManager.Instance.GameState.MasterKey >= 1)
            return;

        SoundManager.Instance.SetMusicAttenuation(Value);
    }

    private void SetNumberText()
    {
        // Shows the first localized label, a blank line, then the second label followed by the
        // dialed digits.
        SetDescriptionText(string.Format("{0}\n\n{1} {2}", GetText("phone_1"), GetText("phone_2"), this.CurrentNumber));
    }
}
