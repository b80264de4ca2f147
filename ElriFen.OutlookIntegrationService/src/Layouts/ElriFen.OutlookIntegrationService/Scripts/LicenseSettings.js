// Scripts of LicenseManagementForm.aspx: the client management pop-up.

// Shows the page at url in a pop-up over a shaded background, with a close button.
function ElriFen_ShowClientManagement(link, backgroundId, popupId, width, height, iframeId, url, title) {
    var background = document.getElementById(backgroundId) || document.body.appendChild(document.createElement('div'));
    background.id = backgroundId;
    background.style.cssText = 'position:fixed;left:0;top:0;width:100%;height:100%;background:#000;opacity:0.3';
    var popup = document.getElementById(popupId) || document.body.appendChild(document.createElement('div'));
    popup.id = popupId;
    popup.style.cssText = 'position:fixed;left:50%;top:50%;background:#fff;border:1px solid #888;width:' + width + 'px;margin-left:'
        + (-width / 2) + 'px;margin-top:' + (-height / 2) + 'px';
    popup.innerHTML = '<div style="padding:4px;background:#ddd"><input type="button" value="X" style="float:right" /><b></b></div>'
        + '<iframe frameborder="0" style="width:100%;height:' + (height - 32) + 'px"></iframe>';
    popup.getElementsByTagName('b')[0].appendChild(document.createTextNode(title));
    var frame = popup.getElementsByTagName('iframe')[0];
    frame.id = iframeId;
    frame.src = url;
    popup.getElementsByTagName('input')[0].onclick = function () {
        background.style.display = popup.style.display = 'none';
    };
}
