// Client functions that the pages' server code registers or attaches, shared by the pages.
var siteRoot = '/';

// The session is gone: back to the sign-in, which returns here afterwards.
function SignOff() {
    window.location.href = siteRoot + 'Login.aspx?ReturnUrl=' + encodeURIComponent(location.pathname + location.search);
}

// Fits the frame that holds the page to the page's height.
function height() {
    if (window.frameElement) window.frameElement.style.height = (document.body.scrollHeight + 20) + 'px';
}

// Shows today's date in the page's lblToday, where it has one.
function PageLoad() {
    var today = document.getElementById('lblToday');
    if (today) today.innerHTML = new Date().toDateString();
}

// Look-ups: the matches for the text typed so far are listed under the box; a pick fills the box
// and its hidden field.
function lookup(box, type, hiddenId, e) {
    var hidden = document.getElementById(hiddenId);
    var list = document.getElementById(box.id + '_list');
    if (!list) {
        list = document.createElement('div');
        list.id = box.id + '_list';
        list.className = 'lookup';
        box.parentNode.insertBefore(list, box.nextSibling);
    }
    if (e && e.keyCode == 27) { list.innerHTML = ''; return; }
    if (hidden) hidden.value = '';
    var request = new XMLHttpRequest();
    request.open('GET', siteRoot + 'Lookup.ashx?type=' + encodeURIComponent(type) + '&q=' + encodeURIComponent(box.value));
    request.onload = function () {
        list.innerHTML = '';
        if (request.status != 200) return;
        JSON.parse(request.responseText).forEach(function (item) {
            var option = document.createElement('div');
            option.className = 'lookup-item';
            option.textContent = item.t;
            option.onclick = function () {
                box.value = item.t;
                if (hidden) hidden.value = item.v;
                list.innerHTML = '';
            };
            list.appendChild(option);
        });
    };
    request.send();
}
function CallAjax(box, type, e) { lookup(box, type, box.id + '_hidden', e); }
function CallAjaxGroupID(box, type, e) { lookup(box, type, 'HiddenGroupID', e); }
function CallAjaxBranchID(box, type, e) { lookup(box, type, 'HiddenBranchID', e); }
function CallAjaxBankID(box, type, e) { lookup(box, type, 'HiddenBankID', e); }
