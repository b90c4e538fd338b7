/* A small rich-text box for the notice pages. The page keeps the content in a hidden field,
   URL-encoded (the pages store it so and show it with HttpUtility.UrlDecode).
   Usage: <div id="editor" contenteditable="true"></div>
          LsEditor.init('editor', 'HiddenField1', '<%= System.Web.HttpUtility.JavaScriptStringEncode(InitialContent) %>', 'notice');
   Images go to /httphandler/UploadImage.ashx?dir=<dir>, which answers {"url":...}. */
var LsEditor = (function () {
    "use strict";
    function decode(s) { try { return decodeURIComponent((s || "").replace(/\+/g, " ")); } catch (e) { return s || ""; } }

    function init(editorId, hiddenId, initial, dir) {
        var ed = document.getElementById(editorId), hf = document.getElementById(hiddenId);
        if (!ed || !hf) { return; }
        var start = initial || hf.value;
        if (start) { ed.innerHTML = decode(start); }
        function sync() { hf.value = encodeURIComponent(ed.innerHTML); }
        ed.addEventListener("input", sync);
        ed.addEventListener("blur", sync);
        if (hf.form) { hf.form.addEventListener("submit", sync); }
        sync();

        var bar = document.createElement("div");
        function btn(text, fn) {
            var b = document.createElement("button");
            b.type = "button"; b.textContent = text; b.onclick = function () { fn(); ed.focus(); sync(); };
            bar.appendChild(b);
        }
        btn("B", function () { document.execCommand("bold"); });
        btn("I", function () { document.execCommand("italic"); });
        btn("U", function () { document.execCommand("underline"); });
        btn("链接", function () { var u = prompt("链接地址", "http://"); if (u) { document.execCommand("createLink", false, u); } });
        var file = document.createElement("input");
        file.type = "file"; file.accept = "image/*"; file.style.display = "none";
        file.onchange = function () {
            if (!file.files.length) { return; }
            var fd = new FormData(); fd.append("file", file.files[0]);
            var x = new XMLHttpRequest();
            x.open("POST", "/httphandler/UploadImage.ashx?dir=" + encodeURIComponent(dir || "notice"));
            x.onload = function () {
                try {
                    var r = JSON.parse(x.responseText);
                    if (r.url) { ed.focus(); document.execCommand("insertImage", false, r.url); sync(); } else { alert(r.error || "上传失败"); }
                } catch (e) { alert("上传失败"); }
                file.value = "";
            };
            x.send(fd);
        };
        bar.appendChild(file);
        btn("图片", function () { file.click(); });
        ed.parentNode.insertBefore(bar, ed);
    }
    return { init: init };
}());
