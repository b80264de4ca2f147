// Scripts of PermissionSettingForm.aspx: the list check boxes, the check-all image and the permission pop-up.

// A list's check box (or the span around it) was clicked: its "Manage Permission..." link follows the tick, and the
// check-all image shows whether every list is ticked.
function ElriFen_CheckBoxOnCheckChanged(checkBox, listId, checkSrc, uncheckSrc) {
    var box = checkBox.tagName == 'INPUT' ? checkBox : checkBox.getElementsByTagName('input')[0];
    var table = box;
    while (table.tagName != 'TABLE') table = table.parentNode;
    var links = table.getElementsByTagName('a');
    for (var i = 0; i < links.length; i++) {
        if (links[i].getAttribute('ListID') == listId) links[i].style.display = box.checked ? '' : 'none';
    }
    var inputs = table.getElementsByTagName('input'), all = true;
    for (var i = 0; i < inputs.length; i++) {
        if (inputs[i].type == 'checkbox' && !inputs[i].checked) all = false;
    }
    var images = table.getElementsByTagName('img');
    for (var i = 0; i < images.length; i++) {
        if (images[i].getAttribute('value') != null) {
            images[i].setAttribute('value', all ? '1' : '0');
            images[i].src = all ? checkSrc : uncheckSrc;
        }
    }
}

// The check-all image was clicked: every list is ticked or unticked, and the links follow.
function ElriFen_CheckAllOnCheckChanged(image, checkSrc, uncheckSrc) {
    if (image.getAttribute('disabled')) return;
    var check = image.getAttribute('value') != '1';
    image.setAttribute('value', check ? '1' : '0');
    image.src = check ? checkSrc : uncheckSrc;
    var table = image;
    while (table.tagName != 'TABLE') table = table.parentNode;
    var inputs = table.getElementsByTagName('input');
    for (var i = 0; i < inputs.length; i++) {
        if (inputs[i].type == 'checkbox' && !inputs[i].disabled) inputs[i].checked = check;
    }
    var links = table.getElementsByTagName('a');
    for (var i = 0; i < links.length; i++) {
        if (links[i].getAttribute('ListID') != null) links[i].style.display = check ? '' : 'none';
    }
}

// Shows the page at url in a pop-up over a shaded background; closing it asks first when the pop-up's page has
// unsaved changes (its permissionSettingChanged).
function ElriFen_ShowPermissionManagement(link, backgroundId, popupId, width, height, iframeId, url, title, closeText, closingWarning) {
    var background = document.getElementById(backgroundId) || document.body.appendChild(document.createElement('div'));
    background.id = backgroundId;
    background.style.cssText = 'position:fixed;left:0;top:0;width:100%;height:100%;background:#000;opacity:0.3';
    var popup = document.getElementById(popupId) || document.body.appendChild(document.createElement('div'));
    popup.id = popupId;
    popup.style.cssText = 'position:fixed;left:50%;top:50%;background:#fff;border:1px solid #888;width:' + width + 'px;margin-left:'
        + (-width / 2) + 'px;margin-top:' + (-height / 2) + 'px';
    popup.innerHTML = '<div style="padding:4px;background:#ddd"><input type="button" style="float:right" /><b></b></div>'
        + '<iframe frameborder="0" style="width:100%;height:' + (height - 32) + 'px"></iframe>';
    popup.getElementsByTagName('b')[0].appendChild(document.createTextNode(title));
    var frame = popup.getElementsByTagName('iframe')[0];
    frame.id = iframeId;
    frame.src = url;
    var close = popup.getElementsByTagName('input')[0];
    close.value = closeText;
    close.onclick = function () {
        if (!frame.contentWindow.permissionSettingChanged || confirm(closingWarning)) ElriFen_HidePopup(backgroundId, popupId);
    };
}

// Hides the pop-up and its background (also called by the pop-up's page as parent.ElriFen_HidePopup).
function ElriFen_HidePopup(backgroundId, popupId) {
    document.getElementById(backgroundId).style.display = 'none';
    document.getElementById(popupId).style.display = 'none';
}
