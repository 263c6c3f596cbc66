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
        OT = 254
    }
}
