/*
 * Lists the joystick inputs a function can be assigned to: 128 numbered buttons, six axes,
 * Sliders, POV and two combined-axis entries, each with a Description label. No member has an
 * explicit value, so Button1 is 0 and is also the default; the default is not None. None sits in
 * the middle at 135, right after Sliders. The members after None keep counting: POV is 136,
 * RotationXaxisRotationYaxis 137 and ZaxisRotationZaxis 138. A test such as value < None therefore
 * takes in the buttons, the axes and Sliders, but not POV or the two combined entries.
 */
using System.ComponentModel;
using DryIoc;
using SharpDX.DirectInput;
namespace MultiCameraController.Models.States
{
        // コントローラキーの値
        public enum JoystickControllerValue
        {
            /// <summary>
            /// ButtonN has value N - 1, so a zero-based button index i casts straight to this enum:
            /// index 0 is Button1 and index 127 is Button128. Each button's label is the same text
            /// as its member name.
            /// </summary>
            [Description("Button1")] Button1,
            [Description("Button2")] Button2,
            [Description("Button3")] Button3,
            [Description("Button4")] Button4,
            [Description("Button5")] Button5,
            [Description("Button6")] Button6,
            [Description("Button7")] Button7,
            [Description("Button8")] Button8,
            [Description("Button9")] Button9,
            [Description("Button10")] Button10,
            [Description("Button11")] Button11,
            [Description("Button12")] Button12,
            [Description("Button13")] Button13,
            [Description("Button14")] Button14,
            [Description("Button15")] Button15,
            [Description("Button16")] Button16,
            [Description("Button17")] Button17,
            [Description("Button18")] Button18,
            [Description("Button19")] Button19,
            [Description("Button20")] Button20,
            [Description("Button21")] Button21,
            [Description("Button22")] Button22,
            [Description("Button23")] Button23,
            [Description("Button24")] Button24,
            [Description("Button25")] Button25,
            [Description("Button26")] Button26,
            [Description("Button27")] Button27,
            [Description("Button28")] Button28,
            [Description("Button29")] Button29,
            [Description("Button30")] Button30,
            [Description("Button31")] Button31,
            [Description("Button32")] Button32,
            [Description("Button33")] Button33,
            [Description("Button34")] Button34,
            [Description("Button35")] Button35,
            [Description("Button36")] Button36,
            [Description("Button37")] Button37,
            [Description("Button38")] Button38,
            [Description("Button39")] Button39,
            [Description("Button40")] Button40,
            [Description("Button41")] Button41,
            [Description("Button42")] Button42,
            [Description("Button43")] Button43,
            [Description("Button44")] Button44,
            [Description("Button45")] Button45,
            [Description("Button46")] Button46,
            [Description("Button47")] Button47,
            [Description("Button48")] Button48,
            [Description("Button49")] Button49,
            [Description("Button50")] Button50,
            [Description("Button51")] Button51,
            [Description("Button52")] Button52,
            [Description("Button53")] Button53,
            [Description("Button54")] Button54,
            [Description("Button55")] Button55,
            [Description("Button56")] Button56,
            [Description("Button57")] Button57,
            [Description("Button58")] Button58,
            [Description("Button59")] Button59,
            [Description("Button60")] Button60,
            [Description("Button61")] Button61,
            [Description("Button62")] Button62,
            [Description("Button63")] Button63,
            [Description("Button64")] Button64,
            [Description("Button65")] Button65,
            [Description("Button66")] Button66,
            [Description("Button67")] Button67,
            [Description("Button68")] Button68,
            [Description("Button69")] Button69,
            [Description("Button70")] Button70,
            [Description("Button71")] Button71,
            [Description("Button72")] Button72,
            [Description("Button73")] Button73,
            [Description("Button74")] Button74,
            [Description("Button75")] Button75,
            [Description("Button76")] Button76,
            [Description("Button77")] Button77,
            [Description("Button78")] Button78,
            [Description("Button79")] Button79,
            [Description("Button80")] Button80,
            [Description("Button81")] Button81,
            [Description("Button82")] Button82,
            [Description("Button83")] Button83,
            [Description("Button84")] Button84,
            [Description("Button85")] Button85,
            [Description("Button86")] Button86,
            [Description("Button87")] Button87,
            [Description("Button88")] Button88,
            [Description("Button89")] Button89,
            [Description("Button90")] Button90,
            [Description("Button91")] Button91,
            [Description("Button92")] Button92,
            [Description("Button93")] Button93,
            [Description("Button94")] Button94,
            [Description("Button95")] Button95,
            [Description("Button96")] Button96,
            [Description("Button97")] Button97,
            [Description("Button98")] Button98,
            [Description("Button99")] Button99,
            [Description("Button100")] Button100,
            [Description("Button101")] Button101,
            [Description("Button102")] Button102,
            [Description("Button103")] Button103,
            [Description("Button104")] Button104,
            [Description("Button105")] Button105,
            [Description("Button106")] Button106,
            [Description("Button107")] Button107,
            [Description("Button108")] Button108,
            [Description("Button109")] Button109,
            [Description("Button110")] Button110,
            [Description("Button111")] Button111,
            [Description("Button112")] Button112,
            [Description("Button113")] Button113,
            [Description("Button114")] Button114,
            [Description("Button115")] Button115,
            [Description("Button116")] Button116,
            [Description("Button117")] Button117,
            [Description("Button118")] Button118,
            [Description("Button119")] Button119,
            [Description("Button120")] Button120,
            [Description("Button121")] Button121,
            [Description("Button122")] Button122,
            [Description("Button123")] Button123,
            [Description("Button124")] Button124,
            [Description("Button125")] Button125,
            [Description("Button126")] Button126,
            [Description("Button127")] Button127,
            [Description("Button128")] Button128,
            /// <summary>
            /// The six axis members follow the buttons at 128 to 133, in the order X, Y, Z, then
            /// rotation about X, Y and Z. A button check written as value &lt;= Button128 leaves
            /// them out.
            /// </summary>
            [Description("Xaxis")] Xaxis,
            [Description("Yaxis")] Yaxis,
            [Description("Zaxis")] Zaxis,
            [Description("RotationXaxis")] RotationXaxis,
            [Description("RotationYaxis")] RotationYaxis,
            [Description("RotationZaxis")] RotationZaxis,
            /// <summary>
            /// Sliders is a single member at 134, not one member per slider.
            /// </summary>
            [Description("Sliders")] Sliders,
            /// <summary>
            /// None's label is empty, like the labels of the two combined entries at the end, so
            /// labels alone cannot tell these three apart; compare the values instead.
            /// </summary>
            [Description("")] None,
            /// <summary>
            /// POV carries no index, so this member alone names neither a particular hat nor a
            /// direction.
            /// </summary>
            [Description("POV")] POV,
            /// <summary>
            /// The two combined names each join two axes. They are separate values, not bit
            /// combinations of the single-axis members, because the enum has no Flags attribute and
            /// its values simply count up by one.
            /// </summary>
            [Description("")] RotationXaxisRotationYaxis,
            /// <summary>
            /// ZaxisRotationZaxis is the last member, at 138.
            /// </summary>
            [Description("")] ZaxisRotationZaxis,
        }
    }
