/* The password boxes' client script.
   A login form posts its password box as  md5|length|strength|f1|f2|f3|f4 :
     md5       MD5 of the password (UTF-8), 32 upper-case hex digits; the server hashes it again;
     length    the number of characters;
     strength  how many kinds of character it holds (upper case, lower case, digits, others): 1-4,
               compared with the strength grade in the system settings;
     f1..f4    t/f: t when the password passes the check: f1 it does not hold the login name,
               f2 it is not one character repeated, f3 it is not a plain run (12345678, abcdefgh),
               f4 it is not a common password.
   A password-change form posts the MD5 alone, after checking length and strength.
   Usage (markup):  <form onsubmit="return LsLogin.submit('tbUserName', 'tbPassword');">
                    <form onsubmit="return LsLogin.change('tbPassword', 'tbPasswordRepeat', 'HfPsdL', 'HfStaffId');"> */
var LsLogin = (function () {
    "use strict";

    /* ---- MD5 (RFC 1321) ---- */
    function add(x, y) {
        var l = (x & 0xffff) + (y & 0xffff);
        return (((x >> 16) + (y >> 16) + (l >> 16)) << 16) | (l & 0xffff);
    }
    function rol(n, c) { return (n << c) | (n >>> (32 - c)); }
    function cmn(q, a, b, x, s, t) { return add(rol(add(add(a, q), add(x, t)), s), b); }
    function ff(a, b, c, d, x, s, t) { return cmn((b & c) | (~b & d), a, b, x, s, t); }
    function gg(a, b, c, d, x, s, t) { return cmn((b & d) | (c & ~d), a, b, x, s, t); }
    function hh(a, b, c, d, x, s, t) { return cmn(b ^ c ^ d, a, b, x, s, t); }
    function ii(a, b, c, d, x, s, t) { return cmn(c ^ (b | ~d), a, b, x, s, t); }

    function md5(text) {
        var bytes = unescape(encodeURIComponent(text)), n = bytes.length, i;
        var words = [], total = ((n + 8) >> 6) * 16 + 16;
        for (i = 0; i < total; i++) { words[i] = 0; }
        for (i = 0; i < n; i++) { words[i >> 2] |= bytes.charCodeAt(i) << ((i % 4) * 8); }
        words[n >> 2] |= 0x80 << ((n % 4) * 8);
        words[total - 2] = n * 8;

        var a = 1732584193, b = -271733879, c = -1732584194, d = 271733878;
        for (i = 0; i < total; i += 16) {
            var oa = a, ob = b, oc = c, od = d, x = words.slice(i, i + 16);
            a = ff(a, b, c, d, x[0], 7, -680876936);    d = ff(d, a, b, c, x[1], 12, -389564586);
            c = ff(c, d, a, b, x[2], 17, 606105819);    b = ff(b, c, d, a, x[3], 22, -1044525330);
            a = ff(a, b, c, d, x[4], 7, -176418897);    d = ff(d, a, b, c, x[5], 12, 1200080426);
            c = ff(c, d, a, b, x[6], 17, -1473231341);  b = ff(b, c, d, a, x[7], 22, -45705983);
            a = ff(a, b, c, d, x[8], 7, 1770035416);    d = ff(d, a, b, c, x[9], 12, -1958414417);
            c = ff(c, d, a, b, x[10], 17, -42063);      b = ff(b, c, d, a, x[11], 22, -1990404162);
            a = ff(a, b, c, d, x[12], 7, 1804603682);   d = ff(d, a, b, c, x[13], 12, -40341101);
            c = ff(c, d, a, b, x[14], 17, -1502002290); b = ff(b, c, d, a, x[15], 22, 1236535329);

            a = gg(a, b, c, d, x[1], 5, -165796510);    d = gg(d, a, b, c, x[6], 9, -1069501632);
            c = gg(c, d, a, b, x[11], 14, 643717713);   b = gg(b, c, d, a, x[0], 20, -373897302);
            a = gg(a, b, c, d, x[5], 5, -701558691);    d = gg(d, a, b, c, x[10], 9, 38016083);
            c = gg(c, d, a, b, x[15], 14, -660478335);  b = gg(b, c, d, a, x[4], 20, -405537848);
            a = gg(a, b, c, d, x[9], 5, 568446438);     d = gg(d, a, b, c, x[14], 9, -1019803690);
            c = gg(c, d, a, b, x[3], 14, -187363961);   b = gg(b, c, d, a, x[8], 20, 1163531501);
            a = gg(a, b, c, d, x[13], 5, -1444681467);  d = gg(d, a, b, c, x[2], 9, -51403784);
            c = gg(c, d, a, b, x[7], 14, 1735328473);   b = gg(b, c, d, a, x[12], 20, -1926607734);

            a = hh(a, b, c, d, x[5], 4, -378558);       d = hh(d, a, b, c, x[8], 11, -2022574463);
            c = hh(c, d, a, b, x[11], 16, 1839030562);  b = hh(b, c, d, a, x[14], 23, -35309556);
            a = hh(a, b, c, d, x[1], 4, -1530992060);   d = hh(d, a, b, c, x[4], 11, 1272893353);
            c = hh(c, d, a, b, x[7], 16, -155497632);   b = hh(b, c, d, a, x[10], 23, -1094730640);
            a = hh(a, b, c, d, x[13], 4, 681279174);    d = hh(d, a, b, c, x[0], 11, -358537222);
            c = hh(c, d, a, b, x[3], 16, -722521979);   b = hh(b, c, d, a, x[6], 23, 76029189);
            a = hh(a, b, c, d, x[9], 4, -640364487);    d = hh(d, a, b, c, x[12], 11, -421815835);
            c = hh(c, d, a, b, x[15], 16, 530742520);   b = hh(b, c, d, a, x[2], 23, -995338651);

            a = ii(a, b, c, d, x[0], 6, -198630844);    d = ii(d, a, b, c, x[7], 10, 1126891415);
            c = ii(c, d, a, b, x[14], 15, -1416354905); b = ii(b, c, d, a, x[5], 21, -57434055);
            a = ii(a, b, c, d, x[12], 6, 1700485571);   d = ii(d, a, b, c, x[3], 10, -1894986606);
            c = ii(c, d, a, b, x[10], 15, -1051523);    b = ii(b, c, d, a, x[1], 21, -2054922799);
            a = ii(a, b, c, d, x[8], 6, 1873313359);    d = ii(d, a, b, c, x[15], 10, -30611744);
            c = ii(c, d, a, b, x[6], 15, -1560198380);  b = ii(b, c, d, a, x[13], 21, 1309151649);
            a = ii(a, b, c, d, x[4], 6, -145523070);    d = ii(d, a, b, c, x[11], 10, -1120210379);
            c = ii(c, d, a, b, x[2], 15, 718787259);    b = ii(b, c, d, a, x[9], 21, -343485551);

            a = add(a, oa); b = add(b, ob); c = add(c, oc); d = add(d, od);
        }
        var hex = "0123456789ABCDEF", out = "", w = [a, b, c, d];
        for (i = 0; i < 16; i++) {
            var v = (w[i >> 2] >>> ((i % 4) * 8)) & 0xff;
            out += hex.charAt(v >> 4) + hex.charAt(v & 15);
        }
        return out;
    }

    /* ---- strength ---- */
    var common = ["password", "passw0rd", "p@ssw0rd", "qwerty", "qwertyui", "asdfghjk", "1q2w3e4r",
                  "abc123", "admin", "admin123", "admin888", "iloveyou", "11111111", "88888888"];

    function strength(p) {
        var n = 0;
        if (/[A-Z]/.test(p)) { n++; }
        if (/[a-z]/.test(p)) { n++; }
        if (/[0-9]/.test(p)) { n++; }
        if (/[^A-Za-z0-9]/.test(p)) { n++; }
        return n;
    }
    function repeated(p) { return p.length > 0 && new RegExp("^(" + p.charAt(0).replace(/[^\w]/g, "\\$&") + ")+$").test(p); }
    function run(p) {
        if (p.length < 3) { return false; }
        var step = p.charCodeAt(1) - p.charCodeAt(0), i;
        if (step !== 1 && step !== -1) { return false; }
        for (i = 2; i < p.length; i++) { if (p.charCodeAt(i) - p.charCodeAt(i - 1) !== step) { return false; } }
        return true;
    }
    function flags(p, user) {
        var low = p.toLowerCase(), u = (user || "").toLowerCase();
        var hasUser = u.length > 1 && low.indexOf(u) >= 0;
        var isCommon = false, i;
        for (i = 0; i < common.length; i++) { if (low === common[i]) { isCommon = true; } }
        return [hasUser ? "f" : "t", repeated(p) ? "f" : "t", run(low) ? "f" : "t", isCommon ? "f" : "t"];
    }

    function box(id) { return document.getElementById(id); }

    /* A login form: fills the password box as md5|length|strength|f1|f2|f3|f4. */
    function submit(userId, passwordId) {
        var pw = box(passwordId), user = box(userId);
        if (!pw) { return true; }
        var p = pw.value;
        if (p.length === 0) { alert("请输入密码"); return false; }
        if (/^[0-9A-F]{32}\|/.test(p)) { return true; } /* already filled (a second submit) */
        pw.value = [md5(p), p.length, strength(p)].concat(flags(p, user ? user.value : "")).join("|");
        return true;
    }

    /* A password-change form: checks the new password, then posts its MD5 in both boxes. */
    function change(passwordId, repeatId, gradeId, userId) {
        var pw = box(passwordId), rep = box(repeatId), grade = box(gradeId), user = box(userId);
        var p = pw.value, min = grade ? parseInt(grade.value, 10) || 0 : 0;
        if (p !== rep.value) { alert("两次输入密码不一致。"); return false; }
        if (p.length < 8) { alert("密码至少 8 位。"); return false; }
        if (strength(p) < min) { alert("密码强度不够：至少含大写字母、小写字母、数字、其他字符中的 " + min + " 种。"); return false; }
        var f = flags(p, user ? user.value : "");
        if (f.join("").indexOf("f") >= 0) { alert("密码过于简单（含登录名、重复或连续字符、常用密码），请重设。"); return false; }
        pw.value = rep.value = md5(p);
        return true;
    }

    return { md5: md5, strength: strength, submit: submit, change: change };
}());
