namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models
{
    /// <summary>
    /// SMART HMI units
    /// </summary>
    public enum SmartHMIMeasurementUnit
    {
        /// <summary>
        /// The degree unit 1001
        /// </summary>
        Degree = 1001,
        /// <summary>
        /// The degree fahrenheit
        /// </summary>
        DegreeFahrenheit = 1002,
        /// <summary>
        /// The K
        /// </summary>
        K = 1004,
        /// <summary>
        /// The degree celsius
        /// </summary>
        DegreeCelsius = 1050,
        /// <summary>
        /// The kpa
        /// </summary>
        kPa = 1133,
        /// <summary>
        /// The hpa
        /// </summary>
        hPa = 1137,
        /// <summary>
        /// The bar
        /// </summary>
        bar = 1138,
        /// <summary>
        /// The mbar
        /// </summary>
        mbar = 1139,
        /// <summary>
        /// The torr
        /// </summary>
        torr = 1142,
        /// <summary>
        /// The atm
        /// </summary>
        atm = 1143,
        /// <summary>
        /// The psi
        /// </summary>
        psi = 1147,
        /// <summary>
        /// The degree kelvin
        /// </summary>
        DegreeKelvin = 1192,
        /// <summary>
        /// The degree fahrenheit1
        /// </summary>
        DegreeFahrenheit1 = 1200,
        /// <summary>
        /// The degree rankine
        /// </summary>
        DegreeRankine = 1201,
        /// <summary>
        /// The kpa1
        /// </summary>
        kPa1 = 1237,
        /// <summary>
        /// The torr1
        /// </summary>
        torr1 = 1242,
        /// <summary>
        /// The inhg
        /// </summary>
        inhg = 1247,
        /// <summary>
        /// The psf
        /// </summary>
        psf = 1250,
        /// <summary>
        /// The psf1
        /// </summary>
        psf1 = 1251,
        /// <summary>
        /// The psca
        /// </summary>
        psca = 1252,
        /// <summary>
        /// The psig
        /// </summary>
        psig = 1254,
        /// <summary>
        /// The psiv
        /// </summary>
        psiv = 1255,
        /// <summary>
        /// The psia
        /// </summary>
        psia = 1256,
        /// <summary>
        /// The m3_s
        /// </summary>
        m3_s = 1339,
        /// <summary>
        /// The m3_h
        /// </summary>
        m3_h = 1340,
        /// <summary>
        /// The m3_min
        /// </summary>
        m3_min = 1341,
        /// <summary>
        /// The l_s
        /// </summary>
        l_s = 1347,
        /// <summary>
        /// The l_h
        /// </summary>
        l_h = 1348,
        /// <summary>
        /// The l_min
        /// </summary>
        l_min = 1349,
        /// <summary>
        /// The kg_s
        /// </summary>
        kg_s = 1350,
        /// <summary>
        /// The kg_h
        /// </summary>
        kg_h = 1351,
        /// <summary>
        /// The kg_min
        /// </summary>
        kg_min = 1352,
        /// <summary>
        /// The t_s
        /// </summary>
        t_s = 1355,
        /// <summary>
        /// The t_h
        /// </summary>
        t_h = 1356,
        /// <summary>
        /// The t_min
        /// </summary>
        t_min = 1357,
        /// <summary>
        /// The ukg_s
        /// </summary>
        ukg_s = 1362,
        /// <summary>
        /// The ukg_h
        /// </summary>
        ukg_h = 1363,
        /// <summary>
        /// The ukg_min
        /// </summary>
        ukg_min = 1364,
        /// <summary>
        /// The usg_s
        /// </summary>
        usg_s = 1365,
        /// <summary>
        /// The usg_h
        /// </summary>
        usg_h = 1366,
        /// <summary>
        /// The usg_min
        /// </summary>
        usg_min = 1367,
        /// <summary>
        /// The g_s
        /// </summary>
        g_s = 1370,
        /// <summary>
        /// The g_h
        /// </summary>
        g_h = 1371,
        /// <summary>
        /// The g_min
        /// </summary>
        g_min = 1372,
        /// <summary>
        /// The cfs
        /// </summary>
        cfs = 1373,
        /// <summary>
        /// The cfh
        /// </summary>
        cfh = 1374,
        /// <summary>
        /// The cfm
        /// </summary>
        cfm = 1375,
        /// <summary>
        /// The mts
        /// </summary>
        mts = 1518,
        /// <summary>
        /// The mth
        /// </summary>
        mth = 1519,
        /// <summary>
        /// The mtm
        /// </summary>
        mtm = 1520,
        /// <summary>
        /// The ft_s
        /// </summary>
        ft_s = 1522,
        /// <summary>
        /// The ft_h
        /// </summary>
        ft_h = 1523,
        /// <summary>
        /// The ft_min
        /// </summary>
        ft_min = 1524,
        /// <summary>
        /// The lbs
        /// </summary>
        lbs = 1539,
        /// <summary>
        /// The lbh
        /// </summary>
        lbh = 1540,
        /// <summary>
        /// The lbm
        /// </summary>
        lbm = 1541,
        /// <summary>
        /// The m
        /// </summary>
        m = 1542,
        /// <summary>
        /// The mm
        /// </summary>
        mm = 1543,
        /// <summary>
        /// The dm
        /// </summary>
        dm = 1544,
        /// <summary>
        /// The cm
        /// </summary>
        cm = 1545,
        /// <summary>
        /// The km
        /// </summary>
        km = 1546,
        /// <summary>
        /// The in
        /// </summary>
        @in = 1547,
        /// <summary>
        /// The ft
        /// </summary>
        ft = 1548,
        /// <summary>
        /// The yd
        /// </summary>
        yd = 1549,
        /// <summary>
        /// The rod
        /// </summary>
        rod = 1551,
        /// <summary>
        /// The mil
        /// </summary>
        mil = 1552,
        /// <summary>
        /// The ms
        /// </summary>
        ms = 1553,
        /// <summary>
        /// The us
        /// </summary>
        us = 1554,
        /// <summary>
        /// The mus
        /// </summary>
        mus = 1555,
        /// <summary>
        /// The mh
        /// </summary>
        mh = 1559,
        /// <summary>
        /// The mg_l
        /// </summary>
        mg_l = 1561,
        /// <summary>
        /// The tph
        /// </summary>
        tph = 1573,
        /// <summary>
        /// The NONE
        /// </summary>
        None = 253,
        /// <summary>
        /// The ot
        /// </summary>
        OT = 254,
        // units of the measurements mapper (app side); their codes are not given anywhere, so they are numbered from 2000
        Bar = bar,
        /// <summary>
        /// Units on the app side start at 2000, above the highest device code 1573 and clear of
        /// None (253) and OT (254), so they never equal a device code. C does not compare equal to
        /// DegreeCelsius (1050).
        /// </summary>
        C = 2000,
        /// <summary>
        /// Deg_ (2001) is a different value from Degree (1001).
        /// </summary>
        Deg_ = 2001,
        /// <summary>
        /// F (2002) equals neither DegreeFahrenheit (1002) nor DegreeFahrenheit1 (1200).
        /// </summary>
        F = 2002,
        GJ_s = 2003,
        HmH2O = 2004,
        Hz = 2005,
        KCAL_s = 2006,
        Mbtu_IT_ = 2007,
        Mcal = 2008,
        N = 2009,
        NTU = 2010,
        N_m = 2011,
        OUS_gal = 2012,
        /// <summary>
        /// PSI is an alias with the value 1147, the same as psi, as Bar is for bar (1138). Aliases
        /// compare equal, and ToString on a shared value may return either name.
        /// </summary>
        PSI = psi,
        /// <summary>
        /// Pa (2013) is a separate unit, unrelated to kPa (1133) and hPa (1137).
        /// </summary>
        Pa = 2013,
        Percent_MSW = 2014,
        Ra = 2015,
        SC00 = 2016,
        Sec = 2017,
        Std_g_cm3 = 2018,
        Std_kg_m3 = 2019,
        TPU = 2020,
        US_gal = 2021,
        V = 2022,
        bara = 2023,
        bbl = 2024,
        cc = 2025,
        cm_s = 2026,
        cuin = 2027,
        dbar = 2028,
        dmbl = 2029,
        dpstd = 2030,
        ftH2O_32 = 2031,
        g = 2032,
        g_cm3 = 2033,
        g_m3 = 2034,
        gal = 2035,
        ggal_m = 2036,
        hl = 2037,
        inH2O_Std = 2038,
        in_s = 2039,
        inchH2O_32 = 2040,
        inchHg_32 = 2041,
        kAh = 2042,
        kJ = 2043,
        kJs = 2044,
        kOhm = 2045,
        kW = 2046,
        kWh = 2047,
        /// <summary>
        /// kWh2 (2048) is a separate value from kWh (2047), so the two never compare equal.
        /// </summary>
        kWh2 = 2048,
        kWs = 2049,
        kcal_IT_h = 2050,
        kg = 2051,
        kg_cub_m = 2052,
        kg_l = 2053,
        kg_m3 = 2054,
        km_h = 2055,
        l = 2056,
        l_d = 2057,
        lb = 2058,
        lb_Bl_US_ = 2059,
        lb_Lg_Tn = 2060,
        lb_US_gal = 2061,
        lb_ft = 2062,
        lb_ft3 = 2063,
        lb_in3 = 2064,
        m3 = 2065,
        mA = 2066,
        /// <summary>
        /// mBar is an alias of mbar with the value 1139, so parsing "mBar" or "mbar" gives the same
        /// unit.
        /// </summary>
        mBar = mbar,
        mH2O_4 = 2067,
        mS_cm = 2068,
        mV = 2069,
        m_s = 2070,
        mass_g_h = 2071,
        mass_g_min = 2072,
        mass_g_s = 2073,
        mass_kg_d = 2074,
        mass_kg_h = 2075,
        mass_kg_min = 2076,
        /// <summary>
        /// mass_kg_s (2077) differs from kg_s (1350), so mapping between the device and app sets
        /// needs an explicit conversion. The same holds for mass_t_h and t_h.
        /// </summary>
        mass_kg_s = 2077,
        mass_lb_d = 2078,
        mass_lb_h = 2079,
        mass_lb_min = 2080,
        mass_lb_s = 2081,
        mass_t_UK_d = 2082,
        mass_t_UK_h = 2083,
        mass_t_UK_min = 2084,
        mass_t_US_d = 2085,
        mass_t_US_h = 2086,
        mass_t_d = 2087,
        mass_t_h = 2088,
        mass_t_min = 2089,
        mbl = 2090,
        mbl_15_C = 2091,
        mbl_d = 2092,
        mbl_s = 2093,
        mg = 2094,
        ml_min = 2095,
        ml_s = 2096,
        mmH2O_O = 2097,
        mmHg_C = 2098,
        mmHg_O = 2099,
        mm_s = 2100,
        mmd_lh_d = 2101,
        ohm = 2102,
        oup_gal_d = 2103,
        pH_ = 2104,
        pct = 2105,
        ppb = 2106,
        ppm = 2107,
        q_OUS_gal_h = 2108,
        q_OUS_gal_min = 2109,
        q_OUS_gal_s = 2110,
        q_US_gal_h = 2111,
        q_US_gal_min = 2112,
        q_US_gal_s = 2113,
        q_bbl_d = 2114,
        q_bbl_h = 2115,
        q_bbl_min = 2116,
        q_bbl_s = 2117,
        q_dm3_min = 2118,
        q_ft3_d = 2119,
        q_ft3_h = 2120,
        q_ft3_s = 2121,
        q_l_ms = 2122,
        /// <summary>
        /// q_m3_s (2123) differs from m3_s (1339).
        /// </summary>
        q_m3_s = 2123,
        rev_min = 2124,
        rev_s = 2125,
        t = 2126,
        ton_UK_ = 2127,
        uS_ = 2128,
        uS_cm = 2129,
        vel_ft_s = 2130,
        /// <summary>
        /// Every value is explicit, so reordering members keeps their numbers. Renumbering one
        /// changes any stored or compared value, and a new app unit should take 2132.
        /// </summary>
        vel_m_s = 2131
    }
}
