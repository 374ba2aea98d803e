/*
 * Groups parameterless static methods whose bodies are empty, so any call to them returns at once
 * and changes no state.
 */
namespace WinWar.Core
{
    /// <summary>
    /// Holds no fields and no state; every member is an internal static void method with an empty
    /// body.
    /// </summary>
    public class Empty
    {
        internal static void sub_200E8()
        {
        }

        internal static void sub_201C0()
        {
        }
        internal static void sub_1538C()
        {
        }

        internal static void sub_153E8()
        {
        }

        internal static void sub_1543C()
        {
        }

        internal static void sub_154AC()
        {
        }

        internal static void sub_154DC()
        {
        }

        internal static void sub_1D518()
        {
        }
        
        internal static void sub_1D538()
        {
        }

        internal static void sub_1D798()
        {
        }

        internal static void sub_20258()
        {
        }

        internal static void sub_202C0()
        {
        }

        internal static void sub_2061C()
        {
        }

        internal static void sub_206C8()
        {
        }

        internal static void sub_207C0()
        {
        }

        internal static void sub_20884()
        {
        }

        internal static void sub_208D4()
        {
        }

        internal static void sub_20900()
        {
        }

        internal static void sub_2094C()
        {
        }

        internal static void sub_209D4()
        {
        }

        internal static void sub_23D88()
        {
        }

        internal static void sub_26B18()
        {
        }

        internal static void sub_270DC()
        {
        }

        internal static void sub_2753C()
        {
        }

        internal static void sub_27554()
        {
        }

        internal static void sub_275A8()
        {
        }

        internal static void sub_2764C()
        {
        }

        internal static void sub_27C60()
        {
        }

        internal static void sub_4002A()
        {
        }

        internal static void sub_40088()
        {
        }

        internal static void sub_400B4()
        {
        }

        internal static void sub_4086C()
        {
        }

        internal static void sub_408F7()
        {
        }

        internal static void sub_40900()
        {
        }

        internal static void sub_40AE4()
        {
        }

        internal static void sub_418E5()
        {
        }

        internal static void sub_41AA8()
        {
        }

        internal static void sub_41B05()
        {
        }

        internal static void sub_41B62()
        {
        }

        internal static void sub_41B77()
        {
        }

        internal static void sub_41C8A()
        {
        }

        internal static void sub_41D17()
        {
        }

        internal static void sub_41D69()
        {
        }

        internal static void sub_41D8F()
        {
        }

        internal static void sub_41DB4()
        {
        }

        internal static void sub_3024E()
        {
        }

        internal static void sub_302B5()
        {
        }

        internal static void sub_302D6()
        {
        }

        internal static void sub_302F7()
        {
        }

        internal static void sub_3037C()
        {
        }

        internal static void sub_303A8()
        {
        }

        internal static void sub_30411()
        {
        }

        internal static void sub_30436()
        {
        }

        internal static void sub_3044D()
        {
        }

        internal static void sub_30464()
        {
        }

        internal static void sub_30EA0()
        {
        }

        internal static void sub_312D8()
        {
        }

        internal static void sub_31450()
        {
        }

        internal static void sub_31538()
        {
        }

        internal static void sub_31764()
        {
        }

        internal static void sub_15C70()
        {
        }

        internal static void sub_336E4()
        {
        }

        internal static void sub_3374C()
        {
        }

        internal static void sub_33B5B()
        {
        }

        internal static void sub_349B8()
        {
        }

        internal static void sub_349BA()
        {
        }

        internal static void sub_34AD0()
        {
        }

        internal static void sub_34D83()
        {
        }

        internal static void sub_34E0C()
        {
        }

        internal static void sub_34E74()
        {
        }

        internal static void sub_350A4()
        {
        }

        internal static void sub_35147()
        {
        }

        internal static void sub_352BE()
        {
        }

        internal static void sub_352F0()
        {
        }

        internal static void sub_35450()
        {
        }

        internal static void sub_354A0()
        {
        }

        internal static void sub_35680()
        {
        }

        internal static void sub_35810()
        {
        }

        internal static void sub_35990()
        {
        }

        internal static void sub_35B50()
        {
        }

        internal static void sub_35FA0()
        {
        }

        internal static void sub_36050()
        {
        }

        internal static void sub_36100()
        {
        }

        internal static void sub_36310()
        {
        }

        internal static void sub_363D0()
        {
        }

        internal static void sub_36B40()
        {
        }

        internal static void sub_36C90()
        {
        }

        internal static void sub_378C0()
        {
        }

        internal static void sub_37E70()
        {
        }

        internal static void sub_37FF0()
        {
        }

        internal static void sub_38190()
        {
        }

        internal static void sub_38454()
        {
        }

        internal static void sub_38461()
        {
        }

        internal static void sub_3846E()
        {
        }

        internal static void sub_38594()
        {
        }

        internal static void sub_385C4()
        {
        }

        internal static void sub_385F7()
        {
        }

        internal static void sub_3865C()
        {
        }

        internal static void sub_3874A()
        {
        }

        internal static void sub_38785()
        {
        }

        internal static void sub_387B1()
        {
        }

        internal static void sub_3882D()
        {
        }

        internal static void sub_38A4A()
        {
        }

        internal static void sub_38A8F()
        {
        }

        internal static void sub_38A93()
        {
        }

        internal static void sub_38BD4()
        {
        }

        internal static void sub_38C11()
        {
        }

        internal static void sub_38C58()
        {
        }

        internal static void sub_38C80()
        {
        }

        internal static void sub_38CA7()
        {
        }

        internal static void sub_38CCB()
        {
        }

        internal static void sub_38D1F()
        {
        }

        internal static void sub_38D4F()
        {
        }

        internal static void sub_38D73()
        {
        }

        internal static void sub_38DA3()
        {
        }

        internal static void sub_38E21()
        {
        }

        internal static void sub_38E50()
        {
        }

        internal static void sub_38F90()
        {
        }

        internal static void sub_39400()
        {
        }

        internal static void sub_39880()
        {
        }

        internal static void sub_399E0()
        {
        }

        internal static void sub_3A180()
        {
        }

        internal static void sub_3A220()
        {
        }

        internal static void sub_3A230()
        {
        }

        internal static void sub_3A260()
        {
        }

        internal static void sub_3A2A0()
        {
        }

        internal static void sub_3A370()
        {
        }

        internal static void sub_3A380()
        {
        }

        internal static void sub_3A440()
        {
        }

        internal static void sub_3A4D0()
        {
        }

        internal static void sub_3A5EC()
        {
        }

        internal static void sub_3A5F6()
        {
        }

        internal static void sub_3A644()
        {
        }

        internal static void sub_3A89B()
        {
        }

        internal static void sub_3A8AB()
        {
        }

        internal static void sub_3AAA3()
        {
        }

        internal static void sub_3B3A0()
        {
        }

        internal static void sub_3B4E8()
        {
        }

        internal static void sub_3CF9A()
        {
        }

        internal static void sub_3D190()
        {
        }

        internal static void sub_3D260()
        {
        }

        internal static void sub_3D469()
        {
        }

        internal static void sub_3E4B4()
        {
        }

        internal static void sub_3E4C5()
        {
        }

        internal static void sub_3E4D1()
        {
        }

        internal static void sub_3E4F0()
        {
        }

        internal static void sub_3E504()
        {
        }

        internal static void sub_3E523()
        {
        }

        internal static void sub_3E537()
        {
        }

        internal static void sub_3E559()
        {
        }

        internal static void sub_3E570()
        {
        }

        internal static void sub_3E592()
        {
        }

        internal static void sub_3E5A9()
        {
        }

        internal static void sub_3E5BD()
        {
        }

        internal static void sub_3E5CC()
        {
        }

        internal static void sub_3E5E2()
        {
        }

        internal static void sub_3E5F3()
        {
        }

        internal static void sub_3E614()
        {
        }

        internal static void sub_3E62A()
        {
        }

        internal static void sub_3E64B()
        {
        }

        internal static void sub_3E661()
        {
        }

        internal static void sub_3E686()
        {
        }

        internal static void sub_3E6A0()
        {
        }

        internal static void sub_3E6C5()
        {
        }

        internal static void sub_3E6DF()
        {
        }

        internal static void sub_3E707()
        {
        }

        internal static void sub_3E724()
        {
        }

        internal static void sub_3E74C()
        {
        }

        internal static void sub_3E769()
        {
        }

        internal static void sub_3E795()
        {
        }

        internal static void sub_3E7B6()
        {
        }

        internal static void sub_3E7E2()
        {
        }

        internal static void sub_3E803()
        {
        }

        internal static void sub_3E830()
        {
        }

        internal static void sub_3E858()
        {
        }

        internal static void sub_3E8B1()
        {
        }

        internal static void sub_3E8FF()
        {
        }

        internal static void sub_3E958()
        {
        }

        internal static void sub_3E9A6()
        {
        }

        internal static void sub_3EA02()
        {
        }

        internal static void sub_3EA53()
        {
        }

        internal static void sub_3EAAF()
        {
        }

        internal static void sub_3EB00()
        {
        }

        internal static void sub_3EB30()
        {
        }

        internal static void sub_3EB5B()
        {
        }

        internal static void sub_3EB8D()
        {
        }

        internal static void sub_3EBBA()
        {
        }

        internal static void sub_3EC15()
        {
        }

        internal static void sub_3EC65()
        {
        }

        internal static void sub_3ECC0()
        {
        }

        internal static void sub_3ED10()
        {
        }

        internal static void sub_3ED6F()
        {
        }

        internal static void sub_3EDC3()
        {
        }

        internal static void sub_3EE22()
        {
        }

        internal static void sub_3EE76()
        {
        }

        internal static void sub_3EED8()
        {
        }

        internal static void sub_3EF2F()
        {
        }

        internal static void sub_3EF91()
        {
        }

        internal static void sub_3EFE8()
        {
        }

        internal static void sub_3F04E()
        {
        }

        internal static void sub_3F0A9()
        {
        }

        internal static void sub_3F10F()
        {
        }

        internal static void sub_3F16A()
        {
        }

        internal static void sub_3F18B()
        {
        }

        internal static void sub_3F1AF()
        {
        }

        internal static void sub_3F1DB()
        {
        }

        internal static void sub_3F20D()
        {
        }

        internal static void sub_3F239()
        {
        }

        internal static void sub_3F26B()
        {
        }

        internal static void sub_3F28F()
        {
        }

        internal static void sub_3F2B6()
        {
        }

        internal static void sub_3F2E4()
        {
        }

        internal static void sub_3F318()
        {
        }

        internal static void sub_3F346()
        {
        }

        internal static void sub_3F37A()
        {
        }

        internal static void sub_3F396()
        {
        }

        internal static void sub_3F3B5()
        {
        }

        internal static void sub_3F3D6()
        {
        }

        internal static void sub_3F3FD()
        {
        }

        internal static void sub_3F41E()
        {
        }

        internal static void sub_3F445()
        {
        }

        internal static void sub_3F464()
        {
        }

        internal static void sub_3F486()
        {
        }

        internal static void sub_3F4A9()
        {
        }

        internal static void sub_3F4D2()
        {
        }

        internal static void sub_3F4F5()
        {
        }

        internal static void sub_3F51E()
        {
        }

        internal static void sub_3F54A()
        {
        }

        internal static void sub_3F579()
        {
        }

        internal static void sub_3F5B3()
        {
        }

        internal static void sub_3F5F3()
        {
        }

        internal static void sub_3F62D()
        {
        }

        internal static void sub_3F66D()
        {
        }

        internal static void sub_3F69F()
        {
        }

        internal static void sub_3F6D4()
        {
        }

        internal static void sub_3F710()
        {
        }

        internal static void sub_3F752()
        {
        }

        internal static void sub_3F78E()
        {
        }

        internal static void sub_3F7D0()
        {
        }

        internal static void sub_3F7F7()
        {
        }

        internal static void sub_3F821()
        {
        }

        internal static void sub_3F850()
        {
        }

        internal static void sub_3F885()
        {
        }

        internal static void sub_3F8B4()
        {
        }

        internal static void sub_3F8E9()
        {
        }

        internal static void sub_3F916()
        {
        }

        internal static void sub_3F946()
        {
        }

        internal static void sub_3F977()
        {
        }

        internal static void sub_3F9AE()
        {
        }

        internal static void sub_3F9DF()
        {
        }

        internal static void sub_3FA16()
        {
        }

        internal static void sub_3FA32()
        {
        }

        internal static void sub_3FA58()
        {
        }

        internal static void sub_3FA79()
        {
        }

        internal static void sub_3FAA4()
        {
        }

        internal static void sub_3FAC5()
        {
        }

        internal static void sub_3FAF0()
        {
        }

        internal static void sub_3FB0F()
        {
        }

        internal static void sub_3FB38()
        {
        }

        internal static void sub_3FB5A()
        {
        }

        internal static void sub_3FB86()
        {
        }

        internal static void sub_3FBA8()
        {
        }

        internal static void sub_3FBD4()
        {
        }

        internal static void sub_3FBFB()
        {
        }

        internal static void sub_3FC2C()
        {
        }

        internal static void sub_3FC5B()
        {
        }

        internal static void sub_3FC94()
        {
        }

        internal static void sub_3FCC3()
        {
        }

        internal static void sub_3FCFC()
        {
        }

        internal static void sub_3FD29()
        {
        }

        internal static void sub_3FD60()
        {
        }

        internal static void sub_3FD90()
        {
        }

        internal static void sub_3FDCA()
        {
        }

        internal static void sub_3FDFA()
        {
        }

        internal static void sub_3FE34()
        {
        }

        /// <summary>
        /// These w_ methods, like the sub_ methods above, take no arguments and return nothing, and
        /// calling them does no work here whatever their names say.
        /// </summary>
        internal static void w_GetError1()
        {
        }

        internal static void w_GetError2()
        {
        }

        internal static void w_OpenDriver()
        {
        }
        
        internal static void w_PrintOutOfMemory()
        {
        }

        internal static void w_RestoreSound()
        {
        }

        internal static void w_RestoreVideoMode()
        {
        }

        internal static void w_WarVersionsDifferent()
        {
        }

        /// <summary>
        /// Like every other member it can be called in any order and any number of times, since no
        /// method here reads or changes state.
        /// </summary>
        internal static void sub_2020C()
        {
        }
    }
}
